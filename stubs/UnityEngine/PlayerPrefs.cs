// Stand-in for UnityEngine.PlayerPrefs: values kept in memory and written to a file under
// Application.persistentDataPath by Save (and on quit).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's PlayerPrefs also has HasKey, DeleteKey and DeleteAll. This stub has none of them, so
    /// a key can only be overwritten and never removed.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    var path = Path.Combine(Application.persistentDataPath, FileName);
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int parsed;
            return Values.TryGetValue(key, out value) && value.StartsWith("i:") && int.TryParse(value.Substring(2), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value;
            float parsed;
            return Values.TryGetValue(key, out value) && value.StartsWith("f:") && float.TryParse(value.Substring(2), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
        }

        public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith("s:") ? value.Substring(2) : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = "s:" + value; }

        public static void Save()
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonSerializer.Serialize(Values));
        }

        /// <summary>Stand-in only: forgets the values in memory, so the next read loads the file again.</summary>
        internal static void Unload()
        {
            _values = null;
        }
    }
}
