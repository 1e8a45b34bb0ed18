/*
 * Copies the saved mute flag and the music and sound effect volumes into the audio manager when
 * the scene starts, then removes this component so it runs only once.
 */
using ZalroVel.Data;
using UnityEngine;

namespace ZalroVel.Triggers
{
    public class LoadAudioSettingsTriggerScript : MonoBehaviour
    {
        private void Start()
        {
            SaveGameData saveGame = Utils.Game.GetSaveGameData<SaveGameData>();

            if (saveGame != null)
            {
                Utils.AudioManager.IsMuted = saveGame.DisableAudio;
                Utils.AudioManager.MusicVolume = saveGame.MusicVolume;
                Utils.AudioManager.SoundEffectsVolume = saveGame.SoundEffectsVolume;
            }

            Destroy(this);
        }
    }
}
