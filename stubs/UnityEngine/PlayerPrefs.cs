// Stand-in for UnityEngine.PlayerPrefs: a key-value store kept in memory for the run (cleared by
// the engine's reset), nothing is written to disk.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) => ints.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void DeleteAll() { ints.Clear(); }
    }
}
