/*
 * Flips the saved audio-disabled flag when Toggle is called, pushes it to AudioManager.IsMuted,
 * reports it as an analytics event, saves, and shows the matching sprite on the required Image.
 * Start must run first, because until it caches the Image, UpdateVisuals does nothing.
 */
#region Usings

using ZalroVel.Data;

using UnityEngine;
using UnityEngine.UI;

using Utils;

#endregion

namespace ZalroVel.Controllers
{
    [RequireComponent(typeof(Image))]
    public class AudioToggleControllerScript : MonoBehaviour
    {
        #region Fields
		
		[SerializeField]
		private Sprite audioOnSprite;
		
		[SerializeField]
		private Sprite audioOffSprite;
		
        private Image image;
		
		#endregion
		
        #region Private Methods

        /// <summary>
        /// Picks the off sprite when the save game has audio disabled and the on sprite otherwise,
        /// and leaves the sprite unchanged when there is no save game.
        /// </summary>
        private void UpdateVisuals()
        {
            if (this.image != null)
            {
                var saveGame = Game.GetSaveGameData<SaveGameData>();
                
                if (saveGame != null)
                    this.image.sprite = saveGame.DisableAudio ? this.audioOffSprite : this.audioOnSprite;
            }
        }

        #endregion

        #region Public Methods

        public void Toggle ()
        {
            var saveGame = Game.GetSaveGameData<SaveGameData>();
            
            if (saveGame != null)
            {
                saveGame.DisableAudio = !saveGame.DisableAudio;
                
                AudioManager.IsMuted = saveGame.DisableAudio;
                
                GameManager.AnalyticsEvent(saveGame.DisableAudio ? "muteAudio" : "unmuteAudio");
                
                Game.Save();
            }
            
            // Called outside the save-game check, so with no save game it changes nothing.
            this.UpdateVisuals();
        }

        #endregion

        #region MonoBehaviour

        private void Start()
        {
            this.image = this.GetComponent<Image>();
            
            this.UpdateVisuals();
        }

        #endregion
    }
}
