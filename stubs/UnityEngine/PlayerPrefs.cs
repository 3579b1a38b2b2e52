// Stand-in for UnityEngine.PlayerPrefs and SystemInfo: kept in files of the data folder
// (Application.persistentDataPath): playerprefs.json, written through on every change, and
// device_id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs is null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        {
                            prefs[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetInt32() : (object)kv.Value.GetString();
                        }
                    }
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? "");

        /// <summary>
        /// Every change is written to disk at once here, while Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Prefs[key] = value;
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            File.Move(tmp, FilePath, true);
        }
    }

    public static class SystemInfo
    {
        private static string id;

        // Made once per data folder and kept there.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (id is null && File.Exists(file))
                {
                    id = File.ReadAllText(file).Trim();
                }
                if (string.IsNullOrEmpty(id))
                {
                    // A random GUID in this stub, where Unity takes the identifier from the device
                    // or platform, so a cleared data folder gives a new one.
                    id = Guid.NewGuid().ToString("N");
                    File.WriteAllText(file, id);
                }
                return id;
            }
        }
    }
}
