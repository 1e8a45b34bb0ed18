using ZalroVel.Managers;
using UnityEngine;
using Utils;
using Utils.Objects;

namespace ZalroVel.Managers
{
    /// <summary>
    /// Defines an <see cref="IntroManagerScript"/> object.
    /// </summary>
    public class IntroManagerScript : MonoBehaviour
    {
        /// <summary>
        /// Defines the ZalroVel audio clip.
        /// </summary>
        [SerializeField]
        private AudioClip zalroVelAudioClip;

        /// <summary>
        /// Play a sound effect.
        /// </summary>
        public void PlaySoundEffect()
        {
            AudioManager.PlaySoundEffect(zalroVelAudioClip);
        }
        /// <summary>
        /// Show main menu.
        /// </summary>
        public void ShowMainMenu()
        {
            SceneLoaderManager.LoadScene("MainMenuScene");
        }

        /// <summary>
        /// This function is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            // Any key skips the intro; the skip is reported before the scene load so the event is
            // sent from this scene.
            if (Game.AnyKeyDown)
            {
                // Only recorded when the player has not disabled anonymous data collection.
                GameManager.AnalyticsEvent("skipIntro");
                ShowMainMenu();
            }
        }
    }
}
