using System;
using UnityEngine;

namespace Utils.Data
{
    /// <summary>
    /// A text in one language.
    /// </summary>
    [Serializable]
    public class TranslatedTextData
    {
        [SerializeField]
        private SystemLanguage language;
        [SerializeField]
        private string text;

        public SystemLanguage Language
        {
            get
            {
                return language;
            }
        }

        /// <summary>
        /// Gets the text; a missing one reads as empty.
        /// </summary>
        public string Text
        {
            get
            {
                return null == text ? string.Empty : text;
            }
        }
    }
}
