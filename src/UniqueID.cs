/*
 * Holds one GUID string per component, created when the field is initialized and replaceable
 * through RegenerateGUID or the Inspector context menu.
 */
using System;
using UnityEngine;

public class UniqueID : MonoBehaviour
{
    public string ID
    {
        get { return m_ID; }
    }

    [SerializeField, ReadOnly] private string m_ID = Guid.NewGuid().ToString();

    [ContextMenu("Generate new ID")]
    public void RegenerateGUID()
    {
        m_ID = Guid.NewGuid().ToString();
    }

    public override string ToString() => this.ID;
}
