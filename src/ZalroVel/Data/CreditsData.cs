/*
 * Describes one credits section: a title taken from a translation object and a list of text lines.
 * Title is empty without a translation object, Texts replaces a null array with an empty one and
 * stores it, and ToString returns the Title.
 */
#region Usings

using System;

using UnityEngine;

using Utils.Objects;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class CreditsData
    {
        #region Fields

        [SerializeField]
        private TranslationObjectScript titleTranslation;

        [SerializeField]
        private string[] texts;

        #endregion

        #region Properties
        
        public string Title
        {
            get
            {
                return (this.titleTranslation == null) ? string.Empty : this.titleTranslation.ToString();
            }
        }

        public string[] Texts
        {
            get
            {
                if (this.texts == null)
                    this.texts = new string[0];

                return this.texts;
            }
        }

        #endregion

        #region Object

        public override string ToString()
        {
            return this.Title;
        }

        #endregion
    }
}
