/*
 * Checks the intro, the main menu and the dialog queue, reading analytics events, scene loads, ads
 * and quitting from what the engine classes print to Output. Answers go by button index. On the
 * first-start question, 0 disables anonymous data. On the pending-highscore question, 0 submits
 * after an ad and 2 is Never.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Utils;
using Utils.Controllers;
using Xunit;
using ZalroVel.Data;
using ZalroVel.Managers;

namespace Tests
{
    public class MenuTests : World
    {
        [Fact]
        public void Intro_plays_its_sound_and_any_key_skips_to_the_main_menu()
        {
            Load("IntroScene");
            Frame();
            Assert.Contains("[Audio] Play one shot Intro jingle", Output);

            // Space is pressed in one frame and the main menu loads in the next, with the
            // skipIntro event sent.
            Frame(0.1f, KeyCode.Space);
            Frame();

            Assert.Contains("[Analytics] skipIntro", Output);
            Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void First_start_asks_about_anonymous_data_and_Disable_stops_the_analytics()
        {
            Load("MainMenuScene");
            Assert.Equal("Anonymous data", Text("DialogTitle"));

            // Saved along with the answer is the fact that the dialog was shown; other tests set
            // that fact to skip the dialog.
            Answer(0);

            Assert.True(Save.DisableCollectingAnonymousData);
            Assert.Contains("\"collectAnonymousDataDialogShown\":true", SaveFile);
            // Collecting is off, so ShowCredits loads its scene without sending showCredits.
            Find<MainMenuManagerScript>().ShowCredits();
            Assert.DoesNotContain("[Analytics] showCredits", Output);
            Assert.Contains("[Scene] Load CreditsScene", Output);
        }

        [Fact]
        public void Main_menu_buttons_load_their_scenes_with_their_events_and_Escape_quits()
        {
            Save.CollectAnonymousDataDialogShown = true;
            Load("MainMenuScene");

            Find<MainMenuManagerScript>().ShowSettings();
            Frame();
            Assert.Contains("[Analytics] showSettings", Output);
            Assert.Equal("SettingsScene", SceneManager.GetActiveScene().name);

            Load("MainMenuScene");
            Frame(0.1f, KeyCode.Escape);
            // Carriage returns are dropped so that the exit event and the quit match as
            // consecutive lines whatever the platform's line ending.
            Assert.Contains("[Analytics] exitGame\n[Application] Quit", Output.Replace("\r", ""));
        }

        [Fact]
        public void Never_turns_ads_off_and_tells_so()
        {
            PendingHighscore();

            Answer(2);

            Assert.True(Save.DisableAds);
            Assert.Contains("\"disableAds\":true", SaveFile);
            Assert.Equal("Submitting highscores have been disabled", Text("DialogTitle"));
        }

        [Fact]
        public void Submit_retries_a_failed_ad_then_ranks_and_saves_the_highscores()
        {
            PendingHighscore();
            // Every ad fails until the result is set back; the highscore stays unranked meanwhile.
            Advertisement.result = ShowResult.Failed;

            Answer(0);
            Assert.Equal("Showing ad has failed", Text("DialogTitle"));
            Assert.False(Save.Highscores.Highscores[0].Ranked);

            Advertisement.result = ShowResult.Finished;
            // Button 0 of the failure dialog retries; the finished ad ranks the highscore and
            // saves it.
            Answer(0);

            Assert.Contains("[Ads] Show video: Finished", Output);
            Assert.True(Save.Highscores.Highscores[0].Ranked);
            Assert.Contains("\"ranked\":true", SaveFile);
        }

        [Fact]
        public void A_second_dialog_waits_until_the_first_is_answered()
        {
            Load("IntroScene");
            var answers = "";
            Dialog.Show("First", "", EDialogType.Error, EDialogButtons.OK, e => answers += e.DialogResponse);
            Dialog.Show("Second", "", EDialogType.Warning, EDialogButtons.YesNo, e => answers += e.DialogResponse);
            // Dialogs shown before a frame appear on it one at a time: the Error one first, with
            // its error sprite.
            Frame();
            Assert.Equal("First", Text("DialogTitle"));
            Assert.Equal("error", Find<UnityEngine.UI.Image>().sprite.name);

            Answer(0);
            Assert.Equal("Second", Text("DialogTitle"));
            // The Yes/No dialog has two buttons, with No at index 1; its answer follows OK in the
            // string.
            Assert.Equal("No", Text("Caption", 1));
            Assert.Equal(2, Object.FindObjectsOfType<DialogButtonControllerScript>().Length);

            Answer(1);
            Assert.Equal("OKNo", answers);
            Assert.Equal("", Text("DialogTitle"));
        }

        /// <summary>
        /// One unranked highscore, with the data question already answered, so the submit question
        /// is the dialog that opens.
        /// </summary>
        private static void PendingHighscore()
        {
            Save.CollectAnonymousDataDialogShown = true;
            Save.Highscores.Highscores = new[] { new HighscoreData("Ann", 3, 7, 2, false) };
            Load("MainMenuScene");
            Assert.Equal("Submit pending highscores", Text("DialogTitle"));
        }
    }
}
