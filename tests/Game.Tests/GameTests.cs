/*
 * Plays the bit puzzle on 25 BitControllerScript cells, indices 0 to 24. A click twists the
 * current pattern's cells around the clicked one. Level 1 starts one twist from all on; clearing
 * it raises level and score and lays out an unsolved grid. A highscore is kept only once a level
 * has been cleared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalroVel.Controllers;
using ZalroVel.Managers;
using ZalroVel.Objects;

namespace Tests
{
    public class GameTests : World
    {
        private static bool[] States => Object.FindObjectsOfType<BitControllerScript>().Select(b => b.State).ToArray();

        [Fact]
        public void A_click_twists_the_pattern_cells_and_a_solved_level_scores_until_Escape_keeps_the_highscore()
        {
            Save.CollectAnonymousDataDialogShown = true;
            Save.LastName = "Ann";
            Load("GameScene");
            var before = States;

            // The plus laid on a corner that is on, which cannot solve the level: the cells off
            // the grid are skipped.
            var corner = before[0] ? 0 : 24;
            Find<BitControllerScript>(corner).Click();
            var flipped = Enumerable.Range(0, 25).Where(i => before[i] != States[i]);
            // The plus around a corner flips the corner and its two neighbours: 1 and 5 for 0, 19
            // and 23 for 24.
            Assert.Equal(corner == 0 ? new[] { 0, 1, 5 } : new[] { 19, 23, 24 }, flipped);
            Assert.Equal("Tries: 1", Text("Tries"));

            // Clicking the same cell again undoes the twist, so Solve starts from level 1 as it
            // was laid out.
            Find<BitControllerScript>(corner).Click();
            Solve();
            Assert.Equal("Level: 2", Text("Level"));
            Assert.Equal("Score: 1", Text("Score"));
            Assert.Contains(false, States);

            Frame(0.1f, KeyCode.Escape);
            Frame();
            var highscore = Save.Highscores.Highscores.Single();
            // Score 1 for the one cleared level, level 2 as reached, and unranked until submitted.
            Assert.Equal(("Ann", 1UL, 2U, false), (highscore.Name, highscore.Score, highscore.Level, highscore.Ranked));
            Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Leaving_before_a_level_is_cleared_keeps_no_highscore()
        {
            Load("GameScene");
            Frame(0.1f, KeyCode.Escape);

            Assert.Empty(Save.Highscores.Highscores);
        }

        [Fact]
        public void The_pattern_is_the_one_with_the_highest_minimum_level_reached()
        {
            Load("GameScene");
            var single = JsonUtility.FromJson<PatternObjectScript>("{minimumLevel:2,dimensionX:1,dimensionY:1,pattern:[true]}");
            // Plus, the 1x1 pattern with minimum level 2, and BigPlus: once level 2 is reached,
            // clicking the centre flips only cell 12, so the 1x1 pattern is the one in use.
            Set(Find<GameManagerScript>(), "patterns", new[] { Resources.Load<PatternObjectScript>("Patterns/Plus"), single, Resources.Load<PatternObjectScript>("Patterns/BigPlus") });

            Solve();
            var before = States;
            Find<BitControllerScript>(12).Click();

            Assert.Equal(new[] { 12 }, Enumerable.Range(0, 25).Where(i => before[i] != States[i]));
        }

        [Fact]
        public void Patterns_are_flat_row_major_and_fit_their_dimensions()
        {
            var pattern = JsonUtility.FromJson<PatternObjectScript>("{dimensionX:3,dimensionY:2,pattern:[true,false,false,false,false,true]}");
            // x runs first: entry y * 3 + x, so [2,1] is entry 5 and [1,0] is entry 1.
            Assert.True(pattern.OutputPattern[0, 0] && pattern.OutputPattern[2, 1] && !pattern.OutputPattern[1, 0]);

            // Five entries for a 2 by 2 grid: the fifth is left out.
            pattern = JsonUtility.FromJson<PatternObjectScript>("{dimensionX:2,dimensionY:2,pattern:[true,true,true,true,true]}");
            pattern.SetBit(1, 1, false);
            Assert.Equal(new[,] { { true, true }, { true, false } }, pattern.OutputPattern);
        }

        /// <summary>Level 1 is one twist away from all on: tries each bit, undoing the wrong ones.</summary>
        private static void Solve()
        {
            var level = Text("Level");

            // Stops once the level text changes; a click that leaves it unchanged is undone by
            // clicking the same cell again.
            for (var i = 0; i < 25 && Text("Level") == level; i++)
            {
                Find<BitControllerScript>(i).Click();

                if (Text("Level") == level)
                    Find<BitControllerScript>(i).Click();
            }
        }
    }
}
