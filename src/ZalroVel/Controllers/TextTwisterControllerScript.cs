/*
 * Scrambles a required Text one character per Tick, either by flipping that character's case or by
 * replacing it with a random character from randomPattern; ResetText restores the text captured at
 * start. The original is taken once, from a TranslatorTriggerScript's Translation when that
 * component is present, and otherwise from the Text itself. Start must run before Tick or
 * ResetText have any effect, since both need the cached Text.
 */
#region Usings

using UnityEngine;
using UnityEngine.UI;

using Utils.Triggers;

#endregion

namespace ZalroVel.Controllers
{
    [RequireComponent(typeof(Text))]
    public class TextTwisterControllerScript : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private ETextTwistMode textTwistMode;

        /// <summary>
        /// Pool of replacement characters for Randomize; an empty pool leaves characters unchanged.
        /// </summary>
        [SerializeField]
        private string randomPattern = "!\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";

        private Text text;

        private string originalText;

        #endregion

        #region Private Methods

        /// <summary>
        /// TextCase swaps case, so a non-letter passes through unchanged; Randomize leaves
        /// whitespace as it is.
        /// </summary>
        private char TwistCharacter(char character)
        {
            var output = character;
            
            switch (this.textTwistMode)
            {
                case ETextTwistMode.TextCase:
                    {
                        output = char.IsUpper(character) ? char.ToLower(character) : char.ToUpper(character);

                        break;
                    }

                case ETextTwistMode.Randomize:
                    {
                        if (this.randomPattern.Length > 0 && !char.IsWhiteSpace(character))
                            output = this.randomPattern[UnityEngine.Random.Range(0, this.randomPattern.Length)];

                        break;
                    }
            }

            return output;
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Each call edits the current text rather than the original, so repeated ticks accumulate.
        /// For example, TextCase on "Hi" picking index 1 gives "HI", and picking it again gives
        /// "Hi".
        /// </summary>
        public void Tick()
        {
            this.InitOriginalText();

            if (this.text != null)
            {
                var currentText = this.text.text;
                
                if (currentText.Length > 0)
                {
                    var randomIndex = UnityEngine.Random.Range(0, currentText.Length);
                
                    // Splices the twisted character back between prefix and suffix; the suffix is
                    // empty when the last character was picked.
                    this.text.text = currentText.Substring(0, randomIndex) + this.TwistCharacter(currentText[randomIndex]) + (((randomIndex + 1) < currentText.Length) ? currentText.Substring(randomIndex + 1) : string.Empty);
                }
            }
        }

        private void InitOriginalText()
        {
            // Runs only once, because a non-null originalText is kept and later text changes are
            // not captured.
            if (this.text != null && this.originalText == null)
            {
                var translator = this.GetComponent<TranslatorTriggerScript>();
                
                this.originalText = (translator == null) ? this.text.text : translator.Translation;
            }
        }

        public void ResetText()
        {
            this.InitOriginalText();

            if (this.text != null)
                this.text.text = this.originalText;
        }

        #endregion

        #region MonoBehaviour

        private void Start()
        {
            this.text = this.GetComponent<Text>();

            this.InitOriginalText();
        }

        #endregion
    }
}
