/*
 * Builds a width by height grid of bit controllers under this RectTransform, scrambles it, and
 * lets the player switch every bit back on through TwistBits. The pattern in use is picked by the
 * current level. StartLevel scrambles a solved grid by applying that pattern level times at random
 * cells, and each TwistBits call applies it once more at the clicked cell. When all bits are on,
 * the score rises by the level, the level goes up and a new scramble starts. Instance points at
 * the live manager between Awake and OnDestroy. Escape records a highscore once a level has been
 * cleared and loads the main menu.
 */
using ZalroVel.Controllers;
using ZalroVel.Data;
using ZalroVel.Objects;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Objects;

namespace ZalroVel.Managers
{
    /// <summary>
    /// Defines a <see cref="GameManagerScript"/>: the grid of bits, its levels, score and tries.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class GameManagerScript : MonoBehaviour
    {
        #region public properties

        /// <summary>
        /// Gets the manager of the game scene while it lives.
        /// </summary>
        public static GameManagerScript Instance { get; private set; }

        #endregion public properties

        #region private fields

        [SerializeField]
        private GameObject bitAsset;

        [SerializeField]
        private uint width = 5;

        [SerializeField]
        private uint height = 5;

        [SerializeField]
        private PatternObjectScript[] patterns;

        [SerializeField]
        private TranslationObjectScript levelTranslation;

        [SerializeField]
        private TranslationObjectScript scoreTranslation;

        [SerializeField]
        private TranslationObjectScript triesTranslation;

        [SerializeField]
        private Text levelText;

        [SerializeField]
        private Text scoreText;

        [SerializeField]
        private Text triesText;

        private BitControllerScript[,] bits;

        private uint level = 1;

        private ulong score;

        private uint tries;

        #endregion private fields

        #region private properties

        /// <summary>
        /// Of the patterns reached by the level, the one with the highest minimum level.
        /// </summary>
        private PatternObjectScript Pattern
        {
            get
            {
                PatternObjectScript output = null;

                if (patterns != null)
                {
                    foreach (var pattern in patterns)
                    {
                        // The strict greater-than keeps the earliest of patterns with equal
                        // minimum levels. With minimum levels 1, 3 and 5 at level 4, the one with
                        // 3 wins. When none is reached the result is null, and then TwistBits does
                        // nothing and StartLevel leaves the grid all on.
                        if (pattern != null && pattern.MinimumLevel <= level && (output == null || pattern.MinimumLevel > output.MinimumLevel))
                        {
                            output = pattern;
                        }
                    }
                }

                return output;
            }
        }

        private bool AllBitsOn
        {
            get
            {
                // Empty cells count as on, so a grid whose bit asset is missing reads as solved.
                foreach (var bit in bits)
                {
                    if (bit != null && !bit.State)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion private properties

        #region private methods

        /// <summary>
        /// Flips every bit under a true cell of the pattern, its centre laid on (x, y); cells off
        /// the grid are skipped.
        /// </summary>
        private void ApplyPattern(PatternObjectScript pattern, uint x, uint y)
        {
            var output_pattern = pattern.OutputPattern;
            var dimension_x = output_pattern.GetLength(0);
            var dimension_y = output_pattern.GetLength(1);

            for (int pattern_x = 0; pattern_x < dimension_x; pattern_x++)
            {
                for (int pattern_y = 0; pattern_y < dimension_y; pattern_y++)
                {
                    // x is uint and pattern_x an int, so the sum is a long and may go negative
                    // instead of wrapping. With a 3 by 3 pattern at x = 0, pattern_x 0 gives bit_x
                    // = -1, which the next check skips. An even size shifts the centre: a width of
                    // 4 covers x - 2 to x + 1.
                    long bit_x = x + pattern_x - dimension_x / 2;
                    long bit_y = y + pattern_y - dimension_y / 2;

                    if (output_pattern[pattern_x, pattern_y] && bit_x >= 0 && bit_x < width && bit_y >= 0 && bit_y < height && bits[bit_x, bit_y] != null)
                    {
                        // Each flip undoes itself, and flips commute, so the scramble can be
                        // solved by repeating the same cells.
                        bits[bit_x, bit_y].State = !bits[bit_x, bit_y].State;
                    }
                }
            }
        }

        /// <summary>
        /// Twists an all-on grid at as many random cells as the level, so the level can be solved,
        /// then shows every bit.
        /// </summary>
        private void StartLevel()
        {
            var pattern = Pattern;

            // Random cells can repeat and cancel each other, so the scramble is redone until at
            // least one bit is off.
            do
            {
                foreach (var bit in bits)
                {
                    if (bit != null)
                    {
                        bit.State = true;
                        // Exposed stays cleared while the scramble runs and is set again only
                        // after it is final.
                        bit.Exposed = false;
                    }
                }

                for (uint i = 0; pattern != null && i < level; i++)
                {
                    // The int Range excludes its maximum, so the cells lie between 0 and width - 1
                    // and between 0 and height - 1.
                    ApplyPattern(pattern, (uint)Random.Range(0, (int)width), (uint)Random.Range(0, (int)height));
                }
            }
            while (pattern != null && AllBitsOn);

            foreach (var bit in bits)
            {
                if (bit != null)
                {
                    bit.Exposed = true;
                }
            }
        }

        private void UpdateVisuals()
        {
            if (levelText != null)
            {
                levelText.text = ((levelTranslation == null) ? "Level" : levelTranslation.ToString()) + ": " + level;
            }

            if (scoreText != null)
            {
                scoreText.text = ((scoreTranslation == null) ? "Score" : scoreTranslation.ToString()) + ": " + score;
            }

            if (triesText != null)
            {
                triesText.text = ((triesTranslation == null) ? "Tries" : triesTranslation.ToString()) + ": " + tries;
            }
        }

        private void Awake()
        {
            // The last manager to wake takes over Instance.
            Instance = this;
        }

        private void OnDestroy()
        {
            // A manager that has already been replaced leaves the newer Instance untouched.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// This function is called before the first frame update.
        /// </summary>
        private void Start()
        {
            var rect_transform = GetComponent<RectTransform>();

            // Cells are indexed [x, y], and bits are instantiated row by row.
            bits = new BitControllerScript[width, height];

            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < width; x++)
                {
                    var bit = bitAsset == null ? null : Instantiate(bitAsset);

                    if (bit != null)
                    {
                        var bit_rect_transform = bit.GetComponent<RectTransform>();

                        if (bit_rect_transform != null)
                        {
                            // With worldPositionStays set to false, the bit keeps its prefab
                            // layout relative to the grid.
                            bit_rect_transform.SetParent(rect_transform, false);
                        }

                        bits[x, y] = bit.GetComponent<BitControllerScript>();

                        if (bits[x, y] != null)
                        {
                            bits[x, y].FillValues(x, y, true);
                        }
                    }
                }
            }

            StartLevel();
            UpdateVisuals();
        }

        /// <summary>
        /// This function is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Only a game with a cleared level leaves a highscore.
                if (level > 1)
                {
                    // This is null when the save game is of another type, and the highscore then
                    // gets an empty name.
                    var save_game = Game.GetSaveGameData<SaveGameData>();

                    Highscores.AddHighscore(save_game == null ? string.Empty : save_game.LastName, score, tries, level, false);
                }

                ShowMainMenu();
            }
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// One try: twists the bits around (x, y) by the level's pattern; all bits on clears the
        /// level.
        /// </summary>
        public void TwistBits(uint x, uint y)
        {
            var pattern = Pattern;

            if (bits != null && pattern != null)
            {
                // Every twist counts as a try, including the one that clears the level.
                tries++;

                ApplyPattern(pattern, x, y);

                if (AllBitsOn)
                {
                    // The score is added before the level goes up, so clearing level 3 adds 3.
                    // After clearing levels 1 to n the score is n(n + 1) / 2.
                    score += level;
                    level++;

                    StartLevel();
                }

                // UpdateVisuals also runs after a clear, so the new level and score are shown
                // straight away.
                UpdateVisuals();
            }
        }

        /// <summary>
        /// Show main menu.
        /// </summary>
        public void ShowMainMenu()
        {
            GameManager.AnalyticsEvent("showMainMenu");

            SceneLoaderManager.LoadScene("MainMenuScene");
        }

        #endregion public methods
    }
}
