/*
 * Keeps music and sound effects on two AudioSources of one object that survives scene loads.
 * Neither source exists until the first property or method reaches it through the private source
 * getters, which call InitAudioSources on every access. Muting covers both sources, while the two
 * volumes are kept apart. Clip length and rate fall back to 0 samples and 44100 per second when no
 * clip gives them. The Playlist resource is loaded lazily and read again on each access while it
 * is missing.
 */
using UnityEngine;
using Utils.Data;
using Utils.Objects;

namespace Utils
{
    /// <summary>
    /// Plays music and sound effects on one object that lasts across scenes.
    /// </summary>
    public static class AudioManager
    {
        /// <summary>
        /// Used for time texts while no music clip gives its own.
        /// </summary>
        private const int DefaultFrequency = 44100;

        private static AudioSource musicAudioSource;
        private static AudioSource soundEffectsAudioSource;
        private static PlaylistObjectScript playlistObject;

        /// <summary>
        /// Every read makes sure both sources exist first, so callers never see a null source.
        /// </summary>
        private static AudioSource MusicAudioSource
        {
            get
            {
                InitAudioSources();

                return musicAudioSource;
            }
        }

        private static AudioSource SoundEffectsAudioSource
        {
            get
            {
                InitAudioSources();

                return soundEffectsAudioSource;
            }
        }

        public static bool IsMuted
        {
            get
            {
                // Only the music source is read, which is enough because the setter always sets
                // both sources to the same value.
                return MusicAudioSource.mute;
            }
            set
            {
                MusicAudioSource.mute = value;
                SoundEffectsAudioSource.mute = value;
            }
        }

        public static float MusicVolume
        {
            get
            {
                return MusicAudioSource.volume;
            }
            set
            {
                MusicAudioSource.volume = value;
            }
        }

        public static float SoundEffectsVolume
        {
            get
            {
                return SoundEffectsAudioSource.volume;
            }
            set
            {
                SoundEffectsAudioSource.volume = value;
            }
        }

        public static AudioClip MusicAudioClip
        {
            get
            {
                return MusicAudioSource.clip;
            }
        }

        public static bool IsPlayingMusic
        {
            get
            {
                return MusicAudioSource.isPlaying;
            }
        }

        public static int MusicTimeSamples
        {
            get
            {
                return MusicAudioSource.timeSamples;
            }
            set
            {
                MusicAudioSource.timeSamples = value;
            }
        }

        public static int MusicAudioClipSamples
        {
            get
            {
                return null == MusicAudioClip ? 0 : MusicAudioClip.samples;
            }
        }

        /// <summary>
        /// Gets the music clip's samples per second; never 0.
        /// </summary>
        public static int MusicFrequency
        {
            get
            {
                // A clip of 88200 samples at 44100 gives 2 s. A clip whose frequency is 0 or below
                // falls back to 44100, so dividing by this never divides by zero.
                return null == MusicAudioClip || MusicAudioClip.frequency <= 0 ? DefaultFrequency : MusicAudioClip.frequency;
            }
        }

        /// <summary>
        /// Gets the music titles of the Playlist resource.
        /// </summary>
        public static MusicTitleData[] Playlist
        {
            get
            {
                // While Resources has no Playlist asset, each read tries the load again and
                // returns an empty array instead of null.
                if (null == playlistObject)
                {
                    playlistObject = Resources.Load<PlaylistObjectScript>("Playlist");
                }

                return null == playlistObject ? new MusicTitleData[0] : playlistObject.MusicTitles;
            }
        }

        /// <summary>
        /// Plays the title's clip in the system language from its start.
        /// </summary>
        public static void PlayMusic(MusicTitleData musicTitle)
        {
            // A null title is ignored, so any music already playing keeps playing.
            if (null != musicTitle)
            {
                MusicAudioSource.clip = musicTitle.AudioClip;
                MusicAudioSource.Play();
            }
        }

        /// <summary>
        /// Stops the music and clears its clip.
        /// </summary>
        public static void StopMusic()
        {
            MusicAudioSource.Stop();
            // Clearing the clip makes MusicAudioClipSamples read 0 and MusicFrequency read the
            // default.
            MusicAudioSource.clip = null;
        }

        public static void PlaySoundEffect(AudioClip audioClip)
        {
            if (null != audioClip)
            {
                // PlayOneShot lets several effects overlap on the one source.
                SoundEffectsAudioSource.PlayOneShot(audioClip);
            }
        }

        private static void InitAudioSources()
        {
            // If either source is gone, both are made anew on a fresh object, and the new sources
            // start from their default mute and volume.
            if (null == musicAudioSource || null == soundEffectsAudioSource)
            {
                GameObject gameObject = new GameObject("AudioManager");
                // This keeps music playing through scene loads.
                Object.DontDestroyOnLoad(gameObject);
                musicAudioSource = gameObject.AddComponent<AudioSource>();
                soundEffectsAudioSource = gameObject.AddComponent<AudioSource>();
            }
        }
    }
}
