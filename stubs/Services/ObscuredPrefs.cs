// Stands in for the anti-cheat toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): values are kept,
// unencrypted, in UnityEngine.PlayerPrefs under the same keys.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
