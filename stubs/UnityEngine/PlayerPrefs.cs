// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value pairs kept in PlayerPrefs.txt in persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string dir;
        static string FilePath => Path.Combine(Host.PersistentDataPath ?? "", "PlayerPrefs.txt");

        // Read again from the file whenever persistentDataPath has changed.
        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null && dir == Host.PersistentDataPath) return data;
                dir = Host.PersistentDataPath;
                data = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(dir) && File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                        if (line.IndexOf('\t') is int i && i > 0) data[line[..i]] = line[(i + 1)..];
                return data;
            }
        }

        static void Set(string key, string value)
        {
            Data[key] = value;
            if (string.IsNullOrEmpty(dir)) return;
            Directory.CreateDirectory(dir);
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(FilePath, data.Select(p => p.Key + "\t" + p.Value));
        }

        static string Get(string key) => Data.TryGetValue(key, out var v) ? v : "0";
        public static float GetFloat(string key) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        public static int GetInt(string key) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        internal static void Reset() => data = null;
    }
}
