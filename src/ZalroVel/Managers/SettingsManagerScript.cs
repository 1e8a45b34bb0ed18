/*
 * Binds the settings screen to the save data. Volumes are stored in the save as fractions from 0
 * to 1 and mapped linearly onto each slider's range. The setters map back, pass the fraction to
 * AudioManager at once and refresh the percent labels. The name, ads and data collection
 * properties read and write the save data directly, and Start copies the saved values into the
 * controls. In this file, changes are written to storage only by Game.Save in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace ZalroVel.Managers
{
    /// <summary>
    /// Defines a <see cref="SettingsManagerScript"/>.
    /// </summary>
    public class SettingsManagerScript : MonoBehaviour
    {
        #region public properties

        /// <summary>
        /// Defines the music volume. (0 = muted, 1 = full volume)
        /// </summary>
        public float MusicVolume
        {
            get
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                // Maps the stored fraction onto the slider range: with a slider from 0 to 10 and a
                // stored 0.4, the result is 4. Without save data it returns the slider minimum, or
                // 0 when there is no slider.
                return save_game == null ? (musicVolumeSlider == null ? 0f : musicVolumeSlider.minValue) : (musicVolumeSlider == null ? save_game.MusicVolume : save_game.MusicVolume * (musicVolumeSlider.maxValue - musicVolumeSlider.minValue) + musicVolumeSlider.minValue);
            }
            set
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                if (save_game != null)
                {
                    // Inverse of the getter: 4 on a 0 to 10 slider is stored as 0.4. Without a
                    // slider the value is stored unchanged.
                    save_game.MusicVolume = musicVolumeSlider == null ? value : (value - musicVolumeSlider.minValue) / (musicVolumeSlider.maxValue - musicVolumeSlider.minValue);

                    // Applies the new volume right away, before any save.
                    AudioManager.MusicVolume = save_game.MusicVolume;
                }

                // Labels are refreshed even when there is no save data, in which case
                // UpdateVisuals leaves them unchanged.
                UpdateVisuals();
            }

        }

        /// <summary>
        /// Defines the sound effects volume. (0 = muted, 1 = full volume)
        /// </summary>
        public float SoundEffectsVolume
        {
            get
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                // Same mapping as MusicVolume, for the sound effects slider.
                return save_game == null ? (soundEffectsVolumeSlider == null ? 0f : soundEffectsVolumeSlider.minValue) : (soundEffectsVolumeSlider == null ? save_game.SoundEffectsVolume : save_game.SoundEffectsVolume * (soundEffectsVolumeSlider.maxValue - soundEffectsVolumeSlider.minValue) + soundEffectsVolumeSlider.minValue);
            }
            set
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                if (save_game != null)
                {
                    // Stored as a fraction of the slider range, as for MusicVolume.
                    save_game.SoundEffectsVolume = soundEffectsVolumeSlider == null ? value : (value - soundEffectsVolumeSlider.minValue) / (soundEffectsVolumeSlider.maxValue - soundEffectsVolumeSlider.minValue);

                    AudioManager.SoundEffectsVolume = save_game.SoundEffectsVolume;
                }

                UpdateVisuals();
            }
        }

        /// <summary>
        /// Defines the player name.
        /// </summary>
        public string YourName
        {
            get
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                // Returns an empty string when there is no save data.
                return save_game == null ? string.Empty : save_game.LastName;
            }
            set
            {
                // A null value is ignored; an empty string is stored.
                if (value != null)
                {
                    var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                    if (save_game != null)
                    {
                        save_game.LastName = value;
                    }
                }
            }
        }

        /// <summary>
        /// Defines wether ads are disabled or not
        /// </summary>
        public bool DisableAds
        {
            get
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                // Reads false without save data, so ads count as enabled.
                return save_game == null ? false : save_game.DisableAds;
            }
            set
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                if (save_game != null)
                {
                    // Like the other setters, this only changes the save data in memory; OnDisable
                    // writes it.
                    save_game.DisableAds = value;
                }
            }
        }

        /// <summary>
        /// Defines wether collecting anonymous data is disabled or not.
        /// </summary>
        public bool DisableCollectingAnonymousData
        {
            get
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                return save_game == null ? false : save_game.DisableCollectingAnonymousData;
            }
            set
            {
                var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                if (save_game != null)
                {
                    save_game.DisableCollectingAnonymousData = value;
                }
            }
        }

        #endregion public properties

        #region private methods

        /// <summary>
        /// Update the visuals.
        /// </summary>
        private void UpdateVisuals()
        {
            var save_game = Game.GetSaveGameData<Data.SaveGameData>();

            if (save_game != null)
            {
                if (musicVolumePercentText != null)
                {
                    // The label shows the stored fraction, not the slider value: 0.456 becomes
                    // 46%.
                    musicVolumePercentText.text = Mathf.RoundToInt(save_game.MusicVolume * 100f) + "%";
                }

                if (soundEffectsVolumePercentText != null)
                {
                    soundEffectsVolumePercentText.text = Mathf.RoundToInt(save_game.SoundEffectsVolume * 100f) + "%";
                }
            }
        }

        #endregion private methods

        #region private fields

        /// <summary>
        /// Scene controls. Each is optional, and every use checks for null.
        /// </summary>
        [SerializeField]
        private Slider musicVolumeSlider;

        [SerializeField]
        private Slider soundEffectsVolumeSlider;

        [SerializeField]
        private Text musicVolumePercentText;

        [SerializeField]
        private Text soundEffectsVolumePercentText;

        [SerializeField]
        private InputField yourNameInputField;

        [SerializeField]
        private Toggle disableAdsToggle;

        [SerializeField]
        private Toggle disableCollectingAnonymousData;

        #endregion private fields

        #region public methods

        /// <summary>
        /// Show main menu.
        /// </summary>
        public void ShowMainMenu()
        {
            GameManager.AnalyticsEvent("showMainMenu");

            SceneLoaderManager.LoadScene("MainMenuScene");
        }

        /// <summary>
        /// Show the Privacy Policy.
        /// </summary>
        public void ShowPrivacyPolicy()
        {
            GameManager.AnalyticsEvent("showPrivacyPolicy");

            // Opens the policy page through the platform's URL handler after logging the event.
            Application.OpenURL("https://termsfeed.com/privacy-policy/cb5519aef3dc0f40a720ad3ebf80daef");
        }

        /// <summary>
        /// This function is called when the behaviour becomes disabled.
        /// </summary>
        private void OnDisable()
        {
            // Saving here persists changes made on this screen whenever the component is disabled,
            // including when the scene is left.
            Game.Save();
        }

        /// <summary>
        /// This function is called before the first frame update.
        /// </summary>
        private void Start()
        {
            var save_game = Game.GetSaveGameData<Data.SaveGameData>();

            if (save_game != null)
            {
                if (musicVolumeSlider != null)
                {
                    // Places the slider at the stored fraction of its range; for example, 0.25 on
                    // a 0 to 100 slider gives 25.
                    musicVolumeSlider.value = save_game.MusicVolume * (musicVolumeSlider.maxValue - musicVolumeSlider.minValue) + musicVolumeSlider.minValue;
                }

                if (soundEffectsVolumeSlider != null)
                {
                    soundEffectsVolumeSlider.value = save_game.SoundEffectsVolume * (soundEffectsVolumeSlider.maxValue - soundEffectsVolumeSlider.minValue) + soundEffectsVolumeSlider.minValue;
                }

                if (yourNameInputField != null)
                {
                    yourNameInputField.text = save_game.LastName;
                }

                if (disableAdsToggle != null)
                {
                    disableAdsToggle.isOn = save_game.DisableAds;
                }

                if (disableCollectingAnonymousData != null)
                {
                    disableCollectingAnonymousData.isOn = save_game.DisableCollectingAnonymousData;
                }
            }

            // Runs after the controls are filled, so the percent labels match the saved volumes.
            UpdateVisuals();
        }

        /// <summary>
        /// This function is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ShowMainMenu();
            }
        }

        #endregion public methods
    }
}
