using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class ScriptableObjectIdAttribute : PropertyAttribute { }

public class BaseScriptableObject : ScriptableObject
{
    [ScriptableObjectId]
    public string Id;
}

#if UNITY_EDITOR

[CustomPropertyDrawer(typeof(ScriptableObjectIdAttribute))]
public class ScriptableObjectIdDrawer : PropertyDrawer
{
    public override void OnGUI(Rect position, SerializedProperty property,
    GUIContent label)
    {
        GUI.enabled = false;
        EditorGUI.PropertyField(position, property, label, true);
        GUI.enabled = true;
    }
}
#endif
