// Stand-in for UnityEngine.PlayerPrefs (Unity engine): a JSON dictionary in
// Application.persistentDataPath/PlayerPrefs.json, written on every set and delete.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        // Values are kept as "i:<int>", "f:<float>" or "s:<text>" so each keeps its type.
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                    loadedFrom = path;
                }
                return values;
            }
        }

        /// <summary>
        /// Private here, unlike Unity, whose PlayerPrefs.Save is public.
        /// </summary>
        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        private static void Set(string key, string value) { Values[key] = value; Save(); }

        private static string Get(string key, string prefix)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith(prefix) ? v.Substring(prefix.Length) : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i:");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "f:");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key, "s:");
            return v ?? defaultValue;
        }

        /// <summary>
        /// DeleteKey and DeleteAll also write the file at once.
        /// </summary>
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        // Forgets the cached values, so the next call reads the file again (Engine.Reset).
        internal static void Reset() { values = null; loadedFrom = null; }
    }
}
