/*
 * Checks timing: the intro title's twisting of one character per tick and its reset, and how
 * ClockControllerScript turns frame time into onTick calls across a pause and a zero interval.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Utils.Controllers;
using Xunit;
using ZalroVel.Controllers;

namespace Tests
{
    public class ClockTests : World
    {
        [Fact]
        public void The_intro_title_twists_a_character_a_tick_and_reset_gives_back_its_translation()
        {
            Load("IntroScene");

            Frame(0.25f);
            Assert.True(Enumerable.Range(0, 10).Count(i => Text("Title")[i] != "Bit puzzle"[i]) <= 1);
            Frame(1f);
            Assert.NotEqual("Bit puzzle", Text("Title"));

            Find<TextTwisterControllerScript>().ResetText();
            Assert.Equal("Bit puzzle", Text("Title"));
        }

        [Fact]
        public void A_clock_catches_up_on_ticks_and_a_pause_restarts_its_count()
        {
            var ticks = 0;
            var onTick = new UnityEvent();
            onTick.AddListener(() => ticks++);
            var clock = new GameObject("Clock").AddComponent<ClockControllerScript>();
            // onTick is a private field, so it is set by reflection.
            Set(clock, "onTick", onTick);
            clock.Time = 0.25f;

            // 0.6 s at 0.25 s per tick gives two ticks and 0.1 s over; the pause drops that
            // remainder, so 0.2 s more gives none and 0.05 s more reaches a third.
            Frame(0.6f);
            Assert.Equal(2, ticks);

            clock.IsRunning = false;
            clock.IsRunning = true;
            Frame(0.2f);
            Assert.Equal(2, ticks);
            Frame(0.05f);
            Assert.Equal(3, ticks);

            clock.Time = 0f;
            Frame(0.001f);
            Assert.Equal(5, ticks);
        }
    }
}
