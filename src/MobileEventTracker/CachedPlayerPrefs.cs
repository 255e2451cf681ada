using System.Collections.Generic;
using UnityEngine;

namespace MobileEventTracker
{
    /// <summary>
    /// PlayerPrefs with an in-memory copy: every write goes to both, reads come from memory once a
    /// key has been seen. Bools are stored as 0/1 ints and longs as strings, as PlayerPrefs has
    /// neither.
    /// </summary>
    public static class CachedPlayerPrefs
    {
        private static readonly Dictionary<string, object> _cache = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            object value;
            // Like PlayerPrefs, a key holding another type reads as 0.
            if (_cache.TryGetValue(key, out value))
                return value is int ? (int) value : 0;
            int stored = PlayerPrefs.GetInt(key);
            _cache[key] = stored;
            return stored;
        }

        public static void SetInt(string key, int value)
        {
            _cache[key] = value;
            PlayerPrefs.SetInt(key, value);
        }

        public static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        public static void SetString(string key, string value)
        {
            _cache[key] = value;
            PlayerPrefs.SetString(key, value);
        }

        public static void SetLong(string key, long value)
        {
            SetString(key, value.ToString());
        }

        public static void SetFloat(string key, float value)
        {
            _cache[key] = value;
            PlayerPrefs.SetFloat(key, value);
        }
    }
}
