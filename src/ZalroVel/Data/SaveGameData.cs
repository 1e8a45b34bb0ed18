/*
 * Holds the player's persisted data: the audio disable flag, music and sound-effect volumes, the
 * highscore list, the last entered name, ad and anonymous-data flags, and a user UUID. It extends
 * ASaveGameData. The controllers in this document fetch it with
 * Game.GetSaveGameData<SaveGameData>(), change it, and persist it with Game.Save().
 */
#region Usings

using System;

using UnityEngine;

using Utils;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class SaveGameData : ASaveGameData
    {
        #region Fields

        [SerializeField]
        private bool disableAudio;

        /// <summary>
        /// Defaults to full music volume and half sound-effect volume; the setters clamp both to
        /// 0-1.
        /// </summary>
        [SerializeField]
        private float musicVolume = 1f;

        [SerializeField]
        private float soundEffectsVolume = 0.5f;

        [SerializeField]
        private HighscoresData highscores;

        [SerializeField]
        private string lastName;

        [SerializeField]
        private bool disableAds;
        
        [SerializeField]
        private bool collectAnonymousDataDialogShown;
        
        [SerializeField]
        private bool disableCollectingAnonymousData;
        
        [SerializeField]
        private string userUUID;

        #endregion

        #region Constructors

        public SaveGameData ()
        {

        }

        /// <summary>
        /// Copies the volumes straight from the fields, so they are not clamped again. Highscores,
        /// name and UUID go through properties, which wrap the highscores in a new HighscoresData
        /// and turn null strings into empty ones.
        /// </summary>
        public SaveGameData (SaveGameData saveGame)
        {
            if (saveGame != null)
            {
                this.disableAudio = saveGame.disableAudio;
                this.musicVolume = saveGame.musicVolume;
                this.soundEffectsVolume = saveGame.soundEffectsVolume;
                // The source's Highscores getter runs its validity check before the copy is made.
                this.Highscores = saveGame.Highscores;
                this.LastName = saveGame.LastName;
                this.disableAds = saveGame.disableAds;
                this.collectAnonymousDataDialogShown = saveGame.collectAnonymousDataDialogShown;
                this.disableCollectingAnonymousData = saveGame.disableCollectingAnonymousData;
                this.UserUUID = saveGame.UserUUID;
            }
        }

        #endregion

        #region Properties

        public bool DisableAudio
        {
            get
            {
                return this.disableAudio;
            }
            set
            {
                this.disableAudio = value;
            }
        }
        
        public float MusicVolume
        {
            get
            {
                return this.musicVolume;
            }
            set
            {
                // For example, 1.4 is stored as 1 and -0.2 as 0.
                this.musicVolume = Mathf.Clamp(value, 0f, 1f);
            }
        }

        public float SoundEffectsVolume
        {
            get
            {
                return this.soundEffectsVolume;
            }
            set
            {
                this.soundEffectsVolume = Mathf.Clamp(value, 0f, 1f);
            }
        }

        public HighscoresData Highscores
        {
            get
            {
                // Never returns null, because an empty set is created and kept on first access.
                if (this.highscores == null)
                    this.highscores = new HighscoresData();
                
                return this.highscores;
            }
            set
            {
                // Stores a new HighscoresData built from the value, which re-sorts the entries and
                // recomputes the ID while keeping the same entry objects. Null is ignored, so the
                // current set is kept.
                if (value != null)
                    this.highscores = new HighscoresData(value);
            }
        }

        public string LastName
        {
            get
            {
                if (this.lastName == null)
                    this.lastName = string.Empty;

                return this.lastName;
            }
            set
            {
                // Null assignments are ignored, so the name is never set to null.
                if (value != null)
                    this.lastName = value;
            }
        }

        public bool DisableAds
        {
            get
            {
                return this.disableAds;
            }
            set
            {
                this.disableAds = value;
            }
        }

        public bool CollectAnonymousDataDialogShown
        {
            get
            {
                return this.collectAnonymousDataDialogShown;
            }
            set
            {
                this.collectAnonymousDataDialogShown = value;
            }
        }

        public bool DisableCollectingAnonymousData
        {
            get
            {
                return this.disableCollectingAnonymousData;
            }
            set
            {
                this.disableCollectingAnonymousData = value;
            }
        }

        public string UserUUID
        {
            get
            {
                // An unset UUID reads as an empty string.
                if (this.userUUID == null)
                    this.userUUID = string.Empty;

                return this.userUUID;
            }
            set
            {
                if (value != null)
                    this.userUUID = value;
            }
        }

        #endregion
    }
}
