/*
 * Checks that audio follows the saved settings, driving scenes with World's Load and Frame. Saved
 * mute and volumes reach AudioManager when a scene starts, and the settings screen applies its
 * sliders at once and saves them on leaving. The playlist panel plays, seeks, stops and scrolls
 * titles, the mute button flips its sprite and the saved flag, and translated clips and texts
 * follow the UI culture.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Data;
using Utils.Objects;
using Xunit;
using ZalroVel.Controllers;
using ZalroVel.Managers;

namespace Tests
{
    public class AudioTests : World
    {
        [Fact]
        public void A_scene_start_applies_the_saved_mute_and_volumes()
        {
            Save.DisableAudio = true;
            Save.MusicVolume = 0.3f;
            Save.SoundEffectsVolume = 0.2f;

            Load("IntroScene");

            Assert.Equal((true, 0.3f, 0.2f), (AudioManager.IsMuted, AudioManager.MusicVolume, AudioManager.SoundEffectsVolume));
        }

        [Fact]
        public void Settings_change_the_volumes_at_once_link_the_policy_and_are_saved_on_leaving()
        {
            Load("SettingsScene");
            var settings = Find<SettingsManagerScript>();
            // The sliders work in percent: 50 by default here, and 25 becomes 0.25 on AudioManager
            // and "25%" in the label.
            Assert.Equal(50f, Named<Slider>("SoundEffectsVolume").value);

            settings.MusicVolume = 25f;
            settings.YourName = "Ann";
            settings.ShowPrivacyPolicy();

            Assert.Equal(("25%", 0.25f), (Text("MusicVolumePercent"), AudioManager.MusicVolume));
            Assert.Contains("[Application] Open URL https://", Output);
            // Escape leaves the settings; the file is read one frame later, when it holds the new
            // volume and name.
            Frame(0.1f, KeyCode.Escape);
            Frame();
            Assert.Contains("\"musicVolume\":0.25", SaveFile);
            Assert.Contains("\"lastName\":\"Ann\"", SaveFile);
        }

        [Fact]
        public void The_playlist_plays_unmuted_seeks_and_stops_a_title()
        {
            // Muted first, so that pressing play can be seen to unmute and to clear the saved
            // flag.
            Save.DisableAudio = true;
            Load("PlaylistScene");
            Assert.Equal("Short placeholder", Text("TitleAuthor"));

            Find<MusicPanelControllerScript>().PlayStop();
            // 1.1 s of frames reads 0:01 of the 60-second title, so time is shown in whole
            // seconds.
            Frame(1f);
            Frame();
            Assert.Equal(("0:01 / 1:00", "stop", false), (Text("MusicTimeText"), Named<Image>("PlayStop").sprite.name, AudioManager.IsMuted));
            Assert.False(Save.DisableAudio);

            // A fraction of the length: 0.5 of 60 s seeks to 0:30.
            Find<MusicPanelControllerScript>().MusicTimeProgress = 0.5f;
            Frame();
            Assert.Equal("0:30 / 1:00", Text("MusicTimeText"));

            Find<MusicPanelControllerScript>().PlayStop();
            Frame();
            Assert.Equal(("0:00 / 1:00", "play"), (Text("MusicTimeText"), Named<Image>("PlayStop").sprite.name));
            Find<MusicPanelControllerScript>().PlayStop();
            Frame();
            Assert.Equal("stop", Named<Image>("PlayStop").sprite.name);
        }

        [Fact]
        public void A_long_title_scrolls_a_character_a_step_then_the_author_follows()
        {
            Load("PlaylistScene");
            // The second panel's title is longer than the 18 characters shown, so 0.5 s moves the
            // window one character and 6.25 s in all brings in the author.
            Find<MusicPanelControllerScript>(1).PlayStop();

            Frame(0.5f);
            Assert.Equal("laceholder title w", Text("TitleAuthor", 1));
            Frame(5.75f);
            Assert.Equal("by Placeholder aut", Text("TitleAuthor", 1));
        }

        [Fact]
        public void The_mute_button_flips_the_saved_setting_and_its_sprite()
        {
            Save.CollectAnonymousDataDialogShown = true;
            Load("MainMenuScene");
            Assert.Equal("audio on", Named<Image>("AudioToggle").sprite.name);

            Find<AudioToggleControllerScript>().Toggle();

            Assert.Equal(("audio off", true), (Named<Image>("AudioToggle").sprite.name, AudioManager.IsMuted));
            Assert.Contains("\"disableAudio\":true", SaveFile);
        }

        [Fact]
        public void Texts_and_clips_follow_the_system_language_else_the_first()
        {
            var title = JsonUtility.FromJson<MusicTitleData>("{audios:[{language:'English',audioClip:{name:'en'}},{language:'German',audioClip:{name:'de'}}]}");
            var translation = JsonUtility.FromJson<TranslationObjectScript>("{translations:[{language:'English',text:'Yes'},{language:'German',text:'Ja'}]}");

            // German is listed and picked; French is not, so the first entry, English, is used;
            // the culture is then reset for the tests that follow.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal(("de", "Ja"), (title.AudioClip.name, translation.ToString()));
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal(("en", "Yes"), (title.AudioClip.name, translation.ToString()));
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }
    }
}
