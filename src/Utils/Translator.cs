using UnityEngine;

namespace Utils
{
    /// <summary>
    /// The language texts and audio are given in.
    /// </summary>
    public static class Translator
    {
        public static SystemLanguage SystemLanguage
        {
            get
            {
                return Application.systemLanguage;
            }
        }
    }
}
