using System;
using UnityEngine;

namespace Utils.Data
{
    /// <summary>
    /// A music title of the playlist: its clips by language, ordered by the clip's name, and its
    /// texts, which are never null.
    /// </summary>
    [Serializable]
    public class MusicTitleData : AudioTranslationData
    {
        [SerializeField]
        private string title;
        [SerializeField]
        private string author;
        [SerializeField]
        private string description;

        public string Title
        {
            get
            {
                return null == title ? string.Empty : title;
            }
        }

        public string Author
        {
            get
            {
                return null == author ? string.Empty : author;
            }
        }

        public string Description
        {
            get
            {
                return null == description ? string.Empty : description;
            }
        }
    }
}
