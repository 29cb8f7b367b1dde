// Stand-in for the Unity engine (UnityEngine.Resources, ScriptableObject): assets the host registers under a path.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) && !Object.IsNull(o) ? o : null;

        // Every asset of that type registered under the folder path.
        public static Object[] LoadAll(string path, Type systemTypeInstance) => Engine.resources
            .Where(p => (p.Key == path || p.Key.StartsWith(path + "/")) && systemTypeInstance.IsInstanceOfType(p.Value) && !Object.IsNull(p.Value))
            .Select(p => p.Value).ToArray();

        // Every live object, assets and inactive ones too.
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.objects.Values.Where(type.IsInstanceOfType).ToArray();
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.objects.Values.OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = Activator.CreateInstance<T>();
            Engine.FillDefaults(o, 0);
            return o;
        }
    }
}
