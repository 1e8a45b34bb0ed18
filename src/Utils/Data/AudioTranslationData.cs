/*
 * Holds audio clips tagged by language and returns the one that matches Translator.SystemLanguage,
 * falling back to the first entry. The clip chosen this way is also what orders instances when
 * they are compared. The language-to-clip lookup is built on the first read of AudioClip and
 * reused afterwards, so it is not rebuilt if the audios array changes later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils.Data
{
    /// <summary>
    /// Stores the list of translated audios data.
    /// </summary>
    [Serializable]
    public class AudioTranslationData : IComparable<AudioTranslationData>
    {
        private Dictionary<SystemLanguage, AudioClip> lookup;

        /// <summary>
        /// The audios translation list which corresponds to <see cref="SystemLanguage"/>
        /// </summary>
        [SerializeField]
        private TranslatedAudioData[] audios = { new TranslatedAudioData() };

        /// <summary>
        /// Gets the list of audios.
        /// </summary>
        public IEnumerable<TranslatedAudioData> Audios
        {
            get
            {
                return audios;
            }
        }

        /// <summary>
        /// Gets the audio clip if any match <see cref="SystemLanguage"/>, otherwise the first value.
        /// </summary>
        public AudioClip AudioClip
        {
            get
            {
                AudioClip clip = null;

                if (null == lookup)
                {
                    lookup = new Dictionary<SystemLanguage, AudioClip>();
                    foreach (TranslatedAudioData audio in audios)
                    {
                        // When two entries share a language, the later one overwrites the earlier,
                        // so the last clip listed for a language wins.
                        if (lookup.ContainsKey(audio.Language))
                        {
                            lookup[audio.Language] = audio.AudioClip;
                        }
                        else
                        {
                            lookup.Add(audio.Language, audio.AudioClip);
                        }
                    }
                }

                if (lookup.ContainsKey(Translator.SystemLanguage))
                {
                    clip = lookup[Translator.SystemLanguage];
                }
                else if (audios.Length > 0)
                {
                    // With no match, the first entry is used: entries for English then French
                    // under a German system language return the English clip. An empty array
                    // returns null.
                    clip = audios[0].AudioClip;
                }

                return clip;
            }
        }

        public int CompareTo(AudioTranslationData other)
        {
            int comparison = 1;

            if (other != null)
            {
                // Compares clip names, with a missing clip counted as an empty name; a null other
                // gives 1, so this instance sorts after it.
                comparison = (AudioClip == null ? string.Empty : AudioClip.name).CompareTo(other.AudioClip == null ? string.Empty : other.AudioClip.name);
            }

            return comparison;
        }
    }
}
