using UnityEngine;

namespace Sollavo.Lib.Etc
{
    /// <summary>
    /// The game's local preferences, kept in the engine's PlayerPrefs under the same keys (WebUtil reads
    /// "login_id" there too).
    /// </summary>
    public static class PlayerPrefsManager
    {
        /// <summary>
        /// Present while the local tutorial is running: TutorialInit sets it to 0 at user creation, TutorialClear
        /// removes it.
        /// </summary>
        private static readonly string TUTORIAL = "tutorial";

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static bool IsTutorial()
        {
            return PlayerPrefs.HasKey(TUTORIAL);
        }

        public static void TutorialInit()
        {
            PlayerPrefs.SetInt(TUTORIAL, 0);
            PlayerPrefs.Save();
        }

        public static void TutorialClear()
        {
            PlayerPrefs.DeleteKey(TUTORIAL);
            PlayerPrefs.Save();
        }
    }
}
