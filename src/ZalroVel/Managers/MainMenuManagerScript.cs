/*
 * Runs the main menu: its menu methods each send an analytics event and then load a scene, and
 * Escape quits. Start first asks, while the save data says it has not yet been asked, whether
 * anonymous data collection should be disabled. It then handles pending highscores once per
 * application run through a static flag. When online, with ads enabled and at least one unranked
 * highscore, it offers Submit, Later or Never. Submit goes through ShowAdSubmit, which marks the
 * unranked entries ranked, saves and posts only after an ad result other than Failed. In the other
 * cases Start posts highscores straight away.
 */
using ZalroVel.Managers;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Data;
using Utils.Objects;

namespace ZalroVel.Managers
{
    /// <summary>
    /// Defines an <see cref="MainMenuManagerScript"/> object.
    /// </summary>
    public class MainMenuManagerScript : MonoBehaviour
    {
        #region private fields

        /// <summary>
        /// Translation assets for dialog texts. Any left unassigned falls back to fixed English
        /// text, except the two data collection texts, which fall back to an empty string.
        /// </summary>
        [SerializeField]
        private TranslationObjectScript collectAnonymousDataTitleTranslation;

        [SerializeField]
        private TranslationObjectScript collectAnonymousDataMessageTranslation;

        [SerializeField]
        private TranslationObjectScript disableTranslation;

        [SerializeField]
        private TranslationObjectScript keepEnabledTranslation;

        [SerializeField]
        private TranslationObjectScript submitPendingHighscoresTranslation;

        [SerializeField]
        private TranslationObjectScript submitPendingHighscoresMessageTranslation;

        [SerializeField]
        private TranslationObjectScript submitTranslation;

        [SerializeField]
        private TranslationObjectScript laterTranslation;

        [SerializeField]
        private TranslationObjectScript neverTranslation;

        [SerializeField]
        private TranslationObjectScript submittingHighscoresDisabledTranslation;

        [SerializeField]
        private TranslationObjectScript submittingHighscoresDisabledMessageTranslation;

        [SerializeField]
        private TranslationObjectScript showingAdHasFailedTranslation;

        [SerializeField]
        private TranslationObjectScript showingAdHasFailedMessageTranslation;

        #endregion private fields

        #region private methods

        /// <summary>
        /// Show an ad for the submit highscores.
        /// </summary>
        private void ShowAdSubmit()
        {
            // The callback receives the ad result. Only Failed is treated as an error, so every
            // other result leads on to marking and posting the highscores.
            Game.ShowAd(Options.AdOptions.VideoPlacementID, new AdShowOptions((EAdShowResult adShowResult) =>
            {
                if (adShowResult == EAdShowResult.Failed)
                {
                    // A Yes answer calls ShowAdSubmit again, so the user can retry any number of
                    // times. No ends the flow without touching the highscores.
                    Dialog.Show(showingAdHasFailedTranslation == null ? "Showing ad has failed" : showingAdHasFailedTranslation.ToString(), showingAdHasFailedMessageTranslation == null ? "It seems that showing an ad has failed. Do you want to try that again?" : showingAdHasFailedMessageTranslation.ToString(), EDialogType.Warning, EDialogButtons.YesNo, (DialogResponseEventArguments e) => { if (e.DialogResponse == EDialogResponse.Yes) { ShowAdSubmit(); } });
                }
                else
                {
                    var save_game = Game.GetSaveGameData<Data.SaveGameData>();

                    if (save_game != null)
                    {
                        var highscores = save_game.Highscores.Highscores;

                        for (int i = 0; i < highscores.Length; i++)
                        {
                            var highscore = highscores[i];

                            if (highscore != null && !highscore.Ranked)
                            {
                                // Each unranked entry is replaced by a new HighscoreData with the
                                // same name, score, tries and level and true as the last argument.
                                // Null entries and already ranked ones are left as they are.
                                highscores[i] = new Data.HighscoreData(highscore.Name, highscore.Score, highscore.Tries, highscore.Level, true);
                            }
                        }

                        // Writes the array back through the property setter before the save, so
                        // the stored highscores hold the replaced entries.
                        save_game.Highscores.Highscores = highscores;

                        Game.Save();

                        // The post runs as a coroutine on this component, so it lives only as long
                        // as this menu object does.
                        StartCoroutine(Highscores.PostHighscore());
                    }
                }
            }));
        }

        /// <summary>
        /// This function is called before the first frame update.
        /// </summary>
        private void Start()
        {
            var save_game = Game.GetSaveGameData<Data.SaveGameData>();

            if (save_game != null && !save_game.CollectAnonymousDataDialogShown)
            {
                // Buttons are ordered Disable then Keep enabled, and the response handler below
                // relies on that order.
                Dialog.Show(collectAnonymousDataTitleTranslation == null ? string.Empty : collectAnonymousDataTitleTranslation.ToString(), collectAnonymousDataMessageTranslation == null ? string.Empty : collectAnonymousDataMessageTranslation.ToString(), EDialogType.Information, new string[] { disableTranslation == null ? "Disable" : disableTranslation.ToString(), keepEnabledTranslation == null ? "Keep enabled" : keepEnabledTranslation.ToString() }, (DialogResponseEventArguments e) =>
                {
                    // Fetches the save data again at response time instead of using the instance
                    // read in Start.
                    var current_save_game = Game.GetSaveGameData<Data.SaveGameData>();

                    if (current_save_game != null)
                    {
                        // Index 0 is Disable, so only that button turns collection off; any other
                        // index keeps it on. Marking the dialog as shown stops it from being
                        // offered again.
                        current_save_game.DisableCollectingAnonymousData = e.SelectedButtonIndex == 0;
                        current_save_game.CollectAnonymousDataDialogShown = true;

                        Game.Save();
                    }
                });
            }

            // Runs only on the first Start of this run and only with some network reachability. A
            // return to the menu later in the same run, or an offline start, goes to the final
            // else branch and posts directly.
            if (showSubmitHighscoreDialog && Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (save_game != null)
                {
                    if (save_game.DisableAds)
                    {
                        // With ads disabled, highscores are posted without the ad dialog.
                        StartCoroutine(Highscores.PostHighscore());
                    }
                    else
                    {
                        // Scans for the first non-null entry not yet ranked; one is enough to show
                        // the dialog.
                        var pending_highscores = false;

                        foreach (var highscore in save_game.Highscores.Highscores)
                        {
                            if (highscore != null && !highscore.Ranked)
                            {
                                pending_highscores = true;

                                break;
                            }
                        }

                        if (pending_highscores)
                        {
                            Dialog.Show(submitPendingHighscoresTranslation == null ? "Submit pending highscores" : submitPendingHighscoresTranslation.ToString(), submitPendingHighscoresMessageTranslation == null ? "Not all of your highscores were submitted. To submit your highscores you have to watch an ad to keep this service alive. Do you want to submit your highscores and watch an ad?" : submitPendingHighscoresMessageTranslation.ToString(), EDialogType.Warning, new string[] { submitTranslation == null ? "Submit" : submitTranslation.ToString(), laterTranslation == null ? "Later" : laterTranslation.ToString(), neverTranslation == null ? "Never" : neverTranslation.ToString() }, (DialogResponseEventArguments e) =>
                            {
                                // Button index 0 is Submit and 2 is Never. Index 1, Later, matches
                                // no case and leaves everything as it is until the next run.
                                switch (e.SelectedButtonIndex)
                                {
                                    case 0:
                                        {
                                            ShowAdSubmit();

                                            break;
                                        }
                                    case 2:
                                        {
                                            // Reassigns the local captured from Start with the
                                            // save data current at response time.
                                            save_game = Game.GetSaveGameData<Data.SaveGameData>();

                                            if (save_game != null)
                                            {
                                                // Never turns ads off in the save data and saves it,
                                                // so later runs take the DisableAds branch above.
                                                save_game.DisableAds = true;

                                                Game.Save();

                                                Dialog.Show(submittingHighscoresDisabledTranslation == null ? "Submitting highscores have been disabled" : submittingHighscoresDisabledTranslation.ToString(), submittingHighscoresDisabledMessageTranslation == null ? "Submitting highscores and showing ads have been disabled. To submit your highscores again, you can enable them in the options menu." : submittingHighscoresDisabledMessageTranslation.ToString(), EDialogType.Information, EDialogButtons.OK);
                                            }

                                            break;
                                        }
                                }
                            });
                        }
                        else
                        {
                            // Nothing is pending, so the post goes ahead without an ad.
                            StartCoroutine(Highscores.PostHighscore());
                        }
                    }
                }
                else
                {
                    // Without save data there is nothing to check, and the post still runs.
                    StartCoroutine(Highscores.PostHighscore());
                }
            }
            else
            {
                StartCoroutine(Highscores.PostHighscore());
            }

            // The flag is static, so it keeps its value across scene loads and the block above
            // runs once per application run.
            showSubmitHighscoreDialog = false;
        }

        /// <summary>
        /// This function is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            // Escape on the main menu quits the game rather than navigating back.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitGame();
            }
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// Start ZalroVel.
        /// </summary>
        public void StartGame()
        {
            // GameManager drops the analytics call when there is no save data or the user disabled
            // anonymous data collection.
            GameManager.AnalyticsEvent("startGame");

            SceneLoaderManager.LoadScene("GameScene");
        }

        /// <summary>
        /// Show highscores.
        /// </summary>
        public void ShowHighscores()
        {
            GameManager.AnalyticsEvent("showHighscores");

            SceneLoaderManager.LoadScene("HighscoresScene");
        }

        /// <summary>
        /// Show credits.
        /// </summary>
        public void ShowCredits()
        {
            GameManager.AnalyticsEvent("showCredits");

            SceneLoaderManager.LoadScene("CreditsScene");
        }

        /// <summary>
        /// Show settings.
        /// </summary>
        public void ShowSettings()
        {
            GameManager.AnalyticsEvent("showSettings");

            SceneLoaderManager.LoadScene("SettingsScene");
        }

        /// <summary>
        /// Show playlist.
        /// </summary>
        public void ShowPlaylist()
        {
            GameManager.AnalyticsEvent("showPlaylist");

            SceneLoaderManager.LoadScene("PlaylistScene");
        }

        /// <summary>
        /// Exit the game.
        /// </summary>
        public void ExitGame()
        {
            GameManager.AnalyticsEvent("exitGame");

            Game.Quit();
        }

        #endregion public methods

        /// <summary>
        /// Static, so the pending highscore check is not repeated when the main menu scene is
        /// loaded again. It is true only on a fresh load of the class.
        /// </summary>
        private static bool showSubmitHighscoreDialog = true;
    }
}
