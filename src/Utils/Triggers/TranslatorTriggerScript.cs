using UnityEngine;
using UnityEngine.UI;
using Utils.Objects;

namespace Utils.Triggers
{
    /// <summary>
    /// Puts its translation into its Text when it starts.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TranslatorTriggerScript : MonoBehaviour
    {
        [SerializeField]
        private TranslationObjectScript translation;

        /// <summary>
        /// Gets the translated text; without a translation, the Text's own.
        /// </summary>
        public string Translation
        {
            get
            {
                return null == translation ? GetComponent<Text>().text : translation.ToString();
            }
        }

        private void Start()
        {
            GetComponent<Text>().text = Translation;
        }
    }
}
