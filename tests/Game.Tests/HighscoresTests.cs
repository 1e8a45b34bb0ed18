/*
 * Checks the highscore lists against a ScoreServer the test starts. Ranked entries are posted, a
 * new user UUID is saved, and both lists are shown. Failed or refused requests open a dialog, and
 * a saved list whose checksum does not match reads back empty. Until lets real time pass for the
 * HTTP answers.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZalroVel;
using ZalroVel.Data;

namespace Tests
{
    public class HighscoresTests : World
    {
        [Fact]
        public void Ranked_highscores_are_posted_the_new_UUID_is_saved_and_the_screen_shows_both_lists()
        {
            using var server = new ScoreServer();
            Save.CollectAnonymousDataDialogShown = true;
            Save.DisableAds = true;
            Save.Highscores.Highscores = new[] { new HighscoreData("Ann", 3, 7, 2, true), new HighscoreData("Bob", 5, 9, 3, true) };

            Load("MainMenuScene");
            // Loading the main menu gets the UUID, which must also reach the save file.
            Until(() => Save.UserUUID.Length > 0);
            Assert.Contains(Save.UserUUID, SaveFile);

            // Rows of both lists; the top list may also hold what other tests' late requests posted.
            Load("HighscoresScene");
            // A row has a Rank and a Name text, so two rows give four; Bob, with the higher score,
            // is first.
            Until(() => Rows("OnlineHighscores").Length == 4 && Rows("Top100Highscores").Length >= 4);
            Assert.Equal(new[] { "1.", "Bob", "2.", "Ann" }, Rows("OnlineHighscores"));
            Assert.Equal(new[] { "1.", "Bob" }, Rows("Top100Highscores").Take(2));
            Assert.Equal("Score: 5", Text("Score"));
        }

        /// <summary>
        /// The panel is the grandparent of a row's texts.
        /// </summary>
        private static string[] Rows(string panel) => Object.FindObjectsOfType<UnityEngine.UI.Text>()
            .Where(t => (t.gameObject.name == "Rank" || t.gameObject.name == "Name") && t.GetComponent<RectTransform>().parent.parent.gameObject.name == panel)
            .Select(t => t.text).ToArray();

        [Fact]
        public void Network_errors_show_one_dialog_and_are_logged()
        {
            Save.UserUUID = "someone";
            Load("HighscoresScene");

            // Without a server the requests fail: two lines are logged, but only one Network error
            // dialog opens.
            Until(() => File.Exists(Path.Combine(Application.persistentDataPath, "Error.log")) && File.ReadAllLines(Path.Combine(Application.persistentDataPath, "Error.log")).Length == 2);
            Frame();
            Assert.Equal("Network error", Text("DialogTitle"));
            Answer(0);
            Assert.Equal("", Text("DialogTitle"));
        }

        [Fact]
        public void A_refused_request_shows_the_servers_error()
        {
            // Started for another app name, the server refuses the request, and its own message is
            // shown.
            using var server = new ScoreServer("another-game");
            Load("HighscoresScene");

            Until(() => Text("DialogTitle") == "Request error");
            Assert.Equal("Unknown app name.", Text("DialogMessage"));
        }

        [Fact]
        public void A_saved_list_whose_checksum_does_not_match_is_emptied()
        {
            Save.Highscores.Highscores = new[] { new HighscoreData("Ann", 3, 7, 2, true) };
            Utils.Game.Save();
            var saved = SaveFile;

            // A changed score or a changed id breaks the checksum and drops the whole list, while
            // the untouched text keeps its one entry.
            foreach (var tampered in new[] { saved.Replace("\"score\":3", "\"score\":4"), saved.Replace("\"id\":\"", "\"id\":\"0") })
            {
                Assert.Single(JsonUtility.FromJson<SaveGameData>(saved).Highscores.Highscores);
                Assert.Empty(JsonUtility.FromJson<SaveGameData>(tampered).Highscores.Highscores);
            }
        }
    }
}
