using System.Globalization;
using UnityEngine;

namespace Isotope.Helpers
{
    /// <summary>
    /// Typed PlayerPrefs. Values stay in memory until Flush writes them out. Bools are stored as
    /// the ints 1 and 0, so GetInt reads a flag set here; longs are stored as text.
    /// </summary>
    public static class CachedPlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static long GetLong(string key, long defaultValue = 0)
        {
            long value;
            return long.TryParse(PlayerPrefs.GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static void Flush()
        {
            PlayerPrefs.Save();
        }
    }
}
