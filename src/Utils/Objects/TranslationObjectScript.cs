using UnityEngine;
using Utils.Data;

namespace Utils.Objects
{
    /// <summary>
    /// One text in several languages.
    /// </summary>
    [CreateAssetMenu(fileName = "Translation", menuName = "Utils/Translation")]
    public class TranslationObjectScript : ScriptableObject
    {
        [SerializeField]
        private TranslatedTextData[] translations;

        /// <summary>
        /// Gets the text in the system language, else the first text, else an empty one.
        /// </summary>
        public override string ToString()
        {
            string text = string.Empty;

            if (null != translations && translations.Length > 0)
            {
                text = translations[0].Text;

                foreach (TranslatedTextData translation in translations)
                {
                    if (translation.Language == Translator.SystemLanguage)
                    {
                        text = translation.Text;
                        break;
                    }
                }
            }

            return text;
        }
    }
}
