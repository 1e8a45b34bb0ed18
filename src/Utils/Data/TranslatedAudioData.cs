/*
 * Pairs one SystemLanguage with one AudioClip as serialized fields, which the two properties only
 * read; the clip may be null.
 */
using System;
using UnityEngine;

namespace Utils.Data
{
    /// <summary>
    /// An audio clip in one language.
    /// </summary>
    [Serializable]
    public class TranslatedAudioData
    {
        [SerializeField]
        private SystemLanguage language;
        [SerializeField]
        private AudioClip audioClip;

        public SystemLanguage Language
        {
            get
            {
                return language;
            }
        }

        public AudioClip AudioClip
        {
            get
            {
                return audioClip;
            }
        }
    }
}
