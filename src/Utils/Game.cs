using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Utils
{
    /// <summary>
    /// The game's save, analytics, ads, input and quitting.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Read from its file on first use, then kept for the whole run.
        /// </summary>
        private static ASaveGameData saveGameData;

        /// <summary>
        /// Gets whether any key went down this frame.
        /// </summary>
        public static bool AnyKeyDown
        {
            get
            {
                return Input.anyKeyDown;
            }
        }

        private static string SaveGamePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "SaveGame.json");
            }
        }

        /// <summary>
        /// Gets the save game, loaded from its file on first use, else a new one. Null when the
        /// save game is of another type than the one asked for.
        /// </summary>
        public static T GetSaveGameData<T>() where T : ASaveGameData, new()
        {
            if (null == saveGameData)
            {
                if (File.Exists(SaveGamePath))
                {
                    saveGameData = JsonUtility.FromJson<T>(File.ReadAllText(SaveGamePath));
                }

                if (null == saveGameData)
                {
                    saveGameData = new T();
                }
            }

            return saveGameData as T;
        }

        /// <summary>
        /// Writes the save game to its file with the current time as its last save.
        /// </summary>
        public static void Save()
        {
            if (null != saveGameData)
            {
                saveGameData.UpdateLastSaveDateTime();
                File.WriteAllText(SaveGamePath, JsonUtility.ToJson(saveGameData));
            }
        }

        public static void AnalyticsEvent(string customEventName)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(customEventName);
        }

        public static void AnalyticsEvent(string customEventName, Vector3 position)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(customEventName, position);
        }

        public static void AnalyticsEvent(string customEventName, IDictionary<string, object> eventData)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);
        }

        /// <summary>
        /// Shows an ad and hands its result to the options' callback.
        /// </summary>
        public static void ShowAd(string placementID, AdShowOptions adShowOptions)
        {
            Advertisement.Show(placementID, new ShowOptions
            {
                resultCallback = (ShowResult showResult) =>
                {
                    if (null != adShowOptions && null != adShowOptions.ResultCallback)
                    {
                        adShowOptions.ResultCallback(showResult == ShowResult.Finished ? EAdShowResult.Finished : showResult == ShowResult.Skipped ? EAdShowResult.Skipped : EAdShowResult.Failed);
                    }
                }
            });
        }

        public static void Quit()
        {
            Application.Quit();
        }
    }
}
