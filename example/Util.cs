// The host's part: small helpers that the scene builders use to create objects as Unity's scene loader would.
using UnityEngine;

static class Util
{
    // A scene object (or, under a prefab, a part of that asset) at a position.
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // Adds a component and sets its serialized fields by name, like the deserializer.
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        foreach (var (field, value) in fields) Host.Set(c, field, value);
        return c;
    }
}
