/*
 * Saves, resets the game's in-memory state with Relaunch, and expects name, volume and save time
 * back from the save folder; Save stamps the current time itself.
 */
using System;
using Xunit;

namespace Tests
{
    public class SaveTests : World
    {
        [Fact]
        public void A_save_is_read_back_after_a_restart_with_its_last_save_time()
        {
            Save.LastName = "Ann";
            Save.MusicVolume = 0.3f;
            Save.LastSaveDateTime = new DateTime(2000, 1, 1);
            Utils.Game.Save();
            var saved = Save.LastSaveDateTime;

            Relaunch();

            Assert.Equal(("Ann", 0.3f, saved), (Save.LastName, Save.MusicVolume, Save.LastSaveDateTime));
            Assert.True(saved > DateTime.Now.AddMinutes(-1));
        }
    }
}
