/*
 * Holds event values in memory, keyed by index. On Flush it writes each value to CachedPlayerPrefs
 * under "event_" plus its index, offset by the stored lastEventIndex, and then empties the cache.
 */
using System;
using System.Collections.Generic;

namespace MobileEventTracker
{
    public static class TmpCache
    {
        public static readonly Dictionary<int, object> Cache = new Dictionary<int, object>();

        public static void Flush()
        {
            foreach (var item in Cache)
            {
                Type t = item.Value != null ? item.Value.GetType() : null;
                // Key 3 with a stored lastEventIndex of 10 becomes "event_13".
                string key = "event_" + (item.Key + CachedPlayerPrefs.GetInt("lastEventIndex"));

                // Only bool, int, string, long and float values are written; null and any other
                // type are dropped when the cache is cleared.
                if (t == typeof(bool))
                {
                    CachedPlayerPrefs.SetBool(key, (bool) item.Value);
                }
                else if(t == typeof(int))
                {
                    CachedPlayerPrefs.SetInt(key, (int) item.Value);
                }
                else if (t == typeof (string))
                {
                    CachedPlayerPrefs.SetString(key, (string) item.Value);
                }
                else if (t == typeof (long))
                {
                    CachedPlayerPrefs.SetLong(key, (long) item.Value);
                }
                else if (t == typeof (float))
                {
                    CachedPlayerPrefs.SetFloat(key, (float) item.Value);
                }
            }
            Cache.Clear();
        }
    }
}
