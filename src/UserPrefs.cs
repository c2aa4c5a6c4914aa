/*
 * Holds the saved progress as static fields that the rest of the game reads and changes directly.
 * Each field is loaded from PlayerPrefs when the class is first touched, with a default for a
 * missing key. Save writes every field except the build and sign-in flags back, then flushes them.
 * Only Save writes, so changes made without calling it are lost at the next start.
 */
using System.Linq;
using UnityEngine;

namespace TapLegend
{
    // The saved progress, read from PlayerPrefs on first use and written back by Save.
    public static class UserPrefs
    {
        public static int totalCoins = PlayerPrefs.GetInt("totalCoins", 0);
        public static int totalGems = PlayerPrefs.GetInt("totalGems", 0);
        public static int fireSpellCounter = PlayerPrefs.GetInt("fireSpellCounter", 0);
        public static int thunderSpellCounter = PlayerPrefs.GetInt("thunderSpellCounter", 0);
        public static int playerID = PlayerPrefs.GetInt("playerID", 0);
        // Five players, the first unlocked; one level count per GameMode.
        public static bool[] playerUnlockArray = Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("playerUnlock" + i, i == 0 ? 1 : 0) == 1).ToArray();
        /// <summary>
        /// Keys are unlockLevels0 and unlockLevels1, each 1 when absent.
        /// </summary>
        public static int[] unlockLevelsArrays = Enumerable.Range(0, 2).Select(i => PlayerPrefs.GetInt("unlockLevels" + i, 1)).ToArray();
        public static bool isFbFan = PlayerPrefs.GetInt("isFbFan", 0) == 1;
        public static bool isTwitterAnnouncer = PlayerPrefs.GetInt("isTwitterAnnouncer", 0) == 1;
        public static bool isIgnoreAds = PlayerPrefs.GetInt("isIgnoreAds", 0) == 1;
        /// <summary>
        /// Neither flag is loaded or saved, so both start false on every run.
        /// </summary>
        public static bool isAmazonBuild;
        public static bool isGoogleSignedIn;

        public static void Save()
        {
            PlayerPrefs.SetInt("totalCoins", totalCoins);
            PlayerPrefs.SetInt("totalGems", totalGems);
            PlayerPrefs.SetInt("fireSpellCounter", fireSpellCounter);
            PlayerPrefs.SetInt("thunderSpellCounter", thunderSpellCounter);
            PlayerPrefs.SetInt("playerID", playerID);
            // The loops follow the arrays' current lengths, so an array replaced by one of another
            // size saves that many keys.
            for (int i = 0; i < playerUnlockArray.Length; i++)
            {
                PlayerPrefs.SetInt("playerUnlock" + i, playerUnlockArray[i] ? 1 : 0);
            }
            for (int i = 0; i < unlockLevelsArrays.Length; i++)
            {
                PlayerPrefs.SetInt("unlockLevels" + i, unlockLevelsArrays[i]);
            }
            PlayerPrefs.SetInt("isFbFan", isFbFan ? 1 : 0);
            PlayerPrefs.SetInt("isTwitterAnnouncer", isTwitterAnnouncer ? 1 : 0);
            PlayerPrefs.SetInt("isIgnoreAds", isIgnoreAds ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
