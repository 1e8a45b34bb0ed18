/*
 * Keeps the highscores scene's two lists on screen: each frame it calls Highscores.Update,
 * compares the online and top 100 lists by reference with the ones it last drew, and rebuilds a
 * panel only when its list object has changed. A rebuild destroys the panel's old rows, then
 * copies the row prefab once per entry, parents the copy under the panel and fills it with the
 * entry and its rank. Escape and ShowMainMenu both send an analytics event and load the main menu
 * scene. The static Instance points at this manager from Awake until it is destroyed.
 */
using ZalroVel.Controllers;
using ZalroVel.Data;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using Utils.Objects;

namespace ZalroVel.Managers
{
    /// <summary>
    /// Defines a <see cref="HighscoresManagerScript"/>.
    /// </summary>
    public class HighscoresManagerScript : MonoBehaviour
    {
        #region public properties

        /// <summary>
        /// Gets the manager of the highscores scene while it lives.
        /// </summary>
        public static HighscoresManagerScript Instance { get; private set; }

        /// <summary>
        /// The three translation getters only hand out the inspector-set assets, so each is null
        /// when it is not assigned.
        /// </summary>
        public TranslationObjectScript NetworkErrorTranslation
        {
            get
            {
                return networkErrorTranslation;
            }
        }

        public TranslationObjectScript NetworkErrorMessageTranslation
        {
            get
            {
                return networkErrorMessageTranslation;
            }
        }

        public TranslationObjectScript RequestErrorTranslation
        {
            get
            {
                return requestErrorTranslation;
            }
        }

        #endregion public properties

        #region private fields

        [SerializeField]
        private TranslationObjectScript networkErrorTranslation;

        [SerializeField]
        private TranslationObjectScript networkErrorMessageTranslation;

        [SerializeField]
        private TranslationObjectScript requestErrorTranslation;

        /// <summary>
        /// Copied once per highscore; when it is null, ShowHighscores still removes the old rows
        /// but builds none.
        /// </summary>
        [SerializeField]
        private GameObject highscoreEntryAsset;

        [SerializeField]
        private RectTransform onlineHighscoresPanel;

        [SerializeField]
        private RectTransform top100HighscoresPanel;

        /// <summary>
        /// The last list drawn, which starts null; a list that is still null is never drawn,
        /// because nothing differs from the start value.
        /// </summary>
        private HighscoresData shownOnlineHighscores;

        private HighscoresData shownTop100Highscores;

        /// <summary>
        /// Each list holds the rows made for one panel, so the next redraw can destroy exactly
        /// those rows.
        /// </summary>
        private List<GameObject> onlineHighscoreEntries = new List<GameObject>();

        private List<GameObject> top100HighscoreEntries = new List<GameObject>();

        #endregion private fields

        #region private methods

        /// <summary>
        /// Replaces the rows under the panel by one row per highscore, ranked from the list's base
        /// rank.
        /// </summary>
        private void ShowHighscores(HighscoresData highscores, RectTransform panel, List<GameObject> entries)
        {
            // Old rows go first, even when the new list is null, so a null list leaves the panel
            // empty.
            foreach (var entry in entries)
            {
                Destroy(entry);
            }

            entries.Clear();

            // A null list or prefab stops here, after the old rows are already gone.
            if (highscores != null && highscoreEntryAsset != null)
            {
                var highscoreArray = highscores.Highscores;

                // Rows are added in array order, so the panel shows them in the order the list
                // gives them.
                for (int i = 0; i < highscoreArray.Length; i++)
                {
                    var entry = Instantiate(highscoreEntryAsset);
                    var rect_transform = entry.GetComponent<RectTransform>();
                    var controller = entry.GetComponent<HighscoreEntryControllerScript>();

                    // A copy without a RectTransform, or a missing panel, still gets a row that is
                    // kept in entries and destroyed later, but it is never placed under the panel.
                    if (rect_transform != null && panel != null)
                    {
                        rect_transform.SetParent(panel, false);
                    }

                    if (controller != null)
                    {
                        // Rank is the list's base rank plus the index: with BaseRank 11, the third
                        // entry (i = 2) is shown as rank 13.
                        controller.FillValues(highscoreArray[i], highscores.BaseRank + (uint)i);
                    }

                    entries.Add(entry);
                }
            }
        }

        /// <summary>
        /// The most recent Awake wins, so with two managers alive Instance points at the newer one.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            // Only a manager that still owns Instance clears it, so destroying an older manager
            // leaves a newer one in place.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// This function is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            // Asking for the main menu does not end this Update; the highscore checks below still
            // run in the same frame.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ShowMainMenu();
            }

            // The comparisons below run after this call, so a list that Highscores.Update replaces
            // is drawn in the same frame.
            Highscores.Update();

            // Each fetched list is a new object, so a list is redrawn once per response.
            if (shownOnlineHighscores != Highscores.OnlineHighscores)
            {
                // The reference is stored before drawing, so the list is not drawn again next
                // frame unless it is replaced.
                shownOnlineHighscores = Highscores.OnlineHighscores;
                ShowHighscores(shownOnlineHighscores, onlineHighscoresPanel, onlineHighscoreEntries);
            }

            // The top 100 list has its own shown reference and row list, so the two panels redraw
            // independently of each other.
            if (shownTop100Highscores != Highscores.Top100Highscores)
            {
                shownTop100Highscores = Highscores.Top100Highscores;
                ShowHighscores(shownTop100Highscores, top100HighscoresPanel, top100HighscoreEntries);
            }
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// Show main menu.
        /// </summary>
        public void ShowMainMenu()
        {
            // The event is sent before the scene load is asked for.
            GameManager.AnalyticsEvent("showMainMenu");

            SceneLoaderManager.LoadScene("MainMenuScene");
        }

        #endregion public methods
    }
}
