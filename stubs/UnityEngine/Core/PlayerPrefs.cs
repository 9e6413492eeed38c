// Stand-in for UnityEngine.PlayerPrefs: values kept in playerprefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (values == null || path != file)
                {
                    file = path;
                    values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every Set writes the whole file at once; Unity keeps changes in memory until Save or
            // a normal quit.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && (v is long || v is int) ? System.Convert.ToInt32(v) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
