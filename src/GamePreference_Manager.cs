/*
 * Stores whether the tutorial is clear as 1 or 0 under IsTutorialClear_Key and writes PlayerPrefs
 * to disk at once.
 */
using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// The player's preferences, saved in PlayerPrefs.
    /// </summary>
    public static class GamePreference_Manager
    {
        public const string IsTutorialClear_Key = "IsTutorialClear";

        public static void SetIsTutorialClear(bool isClear)
        {
            PlayerPrefs.SetInt(IsTutorialClear_Key, isClear ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
