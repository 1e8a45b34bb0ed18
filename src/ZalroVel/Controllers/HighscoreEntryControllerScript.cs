/*
 * Writes one highscore row into optional Text fields: rank, name, and score, tries and level each
 * prefixed with a translated label. Any unassigned Text is skipped, and a null highscore leaves
 * all texts untouched.
 */
#region Usings

using ZalroVel.Data;

using UnityEngine;
using UnityEngine.UI;

using Utils.Objects;

#endregion

namespace ZalroVel.Controllers
{
    public class HighscoreEntryControllerScript : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private TranslationObjectScript scoreTranslation;

        [SerializeField]
        private TranslationObjectScript triesTranslation;

        [SerializeField]
        private TranslationObjectScript levelTranslation;

        [SerializeField]
        private Text rankText;

        [SerializeField]
        private Text nameText;

        [SerializeField]
        private Text scoreText;

        [SerializeField]
        private Text triesText;

        [SerializeField]
        private Text levelText;

        #endregion

        #region Public Methods

        public void FillValues (HighscoreData highscore, uint rank)
        {
            if (highscore != null)
            {
                if (this.rankText != null)
                    this.rankText.text = rank + ".";

                if (this.nameText != null)
                    this.nameText.text = highscore.Name;

                if (this.scoreText != null)
                    this.scoreText.text = ((this.scoreTranslation == null) ? "Score" : this.scoreTranslation.ToString()) + ": " + highscore.Score;

                if (this.triesText != null)
                    this.triesText.text = ((this.triesTranslation == null) ? "Tries" : this.triesTranslation.ToString()) + ": " + highscore.Tries;

                if (this.levelText != null)
                    this.levelText.text =((this.levelTranslation == null) ? "Level" : this.levelTranslation.ToString()) + ": " + highscore.Level;
            }
        }

        #endregion
    }
}
