/*
 * Persists a pushable object's position in the save data as JSON strings keyed by its UniqueID
 * text. On start, every stored string is parsed, and an entry whose ID matches moves the object to
 * the stored position. After that, SavePosition runs every 10 seconds and replaces the previous
 * JSON entry with a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;
public class PushableObject : MonoBehaviour
{
    private PositionPushableObjects pushableObj;
    private PositionPushableObjects pushableObjLast;
    List<PositionPushableObjects> pushableObjs;
    // Start is called before the first frame update
    void Start()
    {
        pushableObj = new PositionPushableObjects(transform.position,GetComponent<UniqueID>());
        pushableObjs = new List<PositionPushableObjects>();
        foreach (string data in SaveManager.Instance.data.pushableObjectsPositions)
        {
            pushableObjs.Add(JsonUtility.FromJson<PositionPushableObjects>(data));
        }
        for (int i = 0; i < pushableObjs.Count; i++)
        {
            // If several entries share this ID, the last one in the list decides the position.
            if (pushableObjs[i].uniqueID == pushableObj.uniqueID)
            {
                pushableObj.positon = pushableObjs[i].positon;
                this.transform.position = pushableObjs[i].positon;
            }
        }
        // The first call comes after 10 seconds and then repeats every 10 seconds; InvokeRepeating
        // finds SavePosition by its name.
        InvokeRepeating("SavePosition", 10,10);
    }
    private void SavePosition()
    {
        pushableObjLast = pushableObj;
        pushableObj = new PositionPushableObjects(transform.position, GetComponent<UniqueID>());
        // Removal matches on exact text, so the loaded entry is removed on the first call only if
        // re-serializing pushableObj reproduces the stored JSON exactly.
        SaveManager.Instance.data.pushableObjectsPositions.Remove(JsonUtility.ToJson(pushableObjLast));
        SaveManager.Instance.data.pushableObjectsPositions.Add(JsonUtility.ToJson(pushableObj));
    }
}
[System.Serializable]
public class PositionPushableObjects
{
    public Vector3 positon;
    // The ID's text, which stays the same across scene loads and restarts.
    public string uniqueID;
    public PositionPushableObjects(Vector3 pos,UniqueID ID)
    {
        positon = pos;
        uniqueID = ID.ToString();
    }
}
