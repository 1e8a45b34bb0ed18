/*
 * Runs the credits frame by frame: each section's title and texts fade in, the panel fades out and
 * its animated objects are gone, and the next section follows. The main menu loads after the last
 * section, after empty or null sections, or on a key press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalroVel.Data;
using ZalroVel.Managers;

namespace Tests
{
    public class CreditsTests : World
    {
        [Fact]
        public void Each_section_animates_in_and_out_then_the_menu_returns()
        {
            Load("CreditsScene");

            Frame(0.5f);
            Assert.Equal(("Programming", "FadeInTop"), (Text("CreditsTitle"), Named<Animator>("CreditsTitle").state));
            Frame(1f);
            Frame(1f);
            Assert.Equal(("Scripts", "FadeInLeft"), (Text("CreditsText"), Named<Animator>("CreditsText").state));
            Assert.Equal(("\nStand-in engine", "FadeInRight"), (Text("CreditsText", 1), Named<Animator>("CreditsText", 1).state));
            Frame(2f);
            // At 4.5 s the panel fades out, and half a second later no animator of the section is
            // left.
            Assert.Equal("FadeOut", Named<Animator>("CreditsPanel").state);
            Frame(0.5f);
            Assert.Empty(Object.FindObjectsOfType<Animator>());

            Frame(0.5f);
            Assert.Equal("Music", Text("CreditsTitle"));
            Frame(3.5f);
            Frame();
            Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);

            Load("CreditsScene");
            // One section without texts and one null entry must still end in the main menu rather
            // than stall.
            Set(Find<CreditsManagerScript>(), "credits", JsonUtility.FromJson<CreditsData[]>("[{texts:[]},null]"));
            Frame(8f);
            Frame();
            Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);

            Load("CreditsScene");
            Frame(0.1f, KeyCode.Space);
            Frame();
            Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        }
    }
}
