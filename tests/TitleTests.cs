/*
 * Drives the title screen through GameDriver. It checks the window and clear colour on the first
 * tick, the blinking prompt and the seven-digit high score, a pad claiming control after the
 * guard, the fade into play, and Escape at the title showing the store before the game ends.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Obmetra.Tests
{
    public class TitleTests
    {
        [Fact]
        public void J1_StartShowsTheTitleInARedWindowWithTheMenuMusic()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.Tick();

                Assert.NotEmpty(driver.Game.Window.Title);
                // The output must begin with the window line, giving the title and the 640x480
                // size.
                Assert.StartsWith("window: \"" + driver.Game.Window.Title + "\" 640x480", driver.Output);
                Assert.Equal(new Color(1f, 0f, 0f), GameDriver.Field<Color>(driver.Game, "clearColor"));
                Assert.True(driver.Menu.atMenu);
                Assert.Equal(1, driver.Count("sound: play SleepTheme"));
            }
        }

        [Fact]
        public void J2_TitleBlinksThePromptAndShowsTheHighScoreInSevenDigits()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.Tick();
                int changes = 0;
                bool last = driver.Menu.blink;
                for (int i = 0; i < 80; i++)
                {
                    driver.Tick();
                    if (driver.Menu.blink != last) changes++;
                    last = driver.Menu.blink;
                }
                // Three to five toggles in 80 ticks means one toggle roughly every 16 to 27 ticks.
                Assert.InRange(changes, 3, 5);

                // Seven glyphs are drawn, leading zeros first: the last one drawn is the score's
                // last digit, or the seventh of a longer number.
                driver.Menu.highScore = 4259;
                driver.Tick();
                // bh is the last glyph drawn. For 4259 the seven digits are 0004259, ending in
                // nine; for 12345678 the seventh digit is seven.
                Assert.Same(driver.Menu.nine, driver.Menu.bh);
                driver.Menu.highScore = 12345678;
                driver.Tick();
                Assert.Same(driver.Menu.seven, driver.Menu.bh);
            }
        }

        [Fact]
        public void J3_APadClaimsControlAfterTheGuardAndPlayStartsAfterTheFade()
        {
            using (GameDriver driver = new GameDriver())
            {
                GamePad.SetState(PlayerIndex.Two, Buttons.A);
                // Pad Two holds A from the start, yet after 55 ticks the guard still keeps the
                // title; play starts within the next 10.
                driver.Tick(55);
                Assert.True(driver.Menu.atMenu);

                driver.TickUntil(() => !driver.Menu.atMenu, 10, "the start");
                GameDriver.Release();
                driver.Tick();
                Assert.Equal(PlayerIndex.Two, driver.Menu.controllingPlayer);
                Assert.Equal(1, driver.Count("sound: stop SleepTheme"));
                Assert.Equal(1, driver.Count("sound: play DreamTheme"));

                // The fade to black takes between 18 and 21 ticks.
                driver.Tick(17);
                Assert.False(driver.Menu.gameStart);
                driver.TickUntil(() => driver.Menu.gameStart, 4, "the fade to black");
                Assert.Equal(new Color(0f, 0f, 0f), GameDriver.Field<Color>(driver.Game, "clearColor"));

                // Giving up returns to the title; there Z starts the next game.
                driver.Press(Keys.Escape);
                driver.TickUntil(() => driver.Menu.atMenu, 100, "the return to the title");
                // Z is expected to be refused for the first 61 ticks back at the title.
                driver.Tick(61);
                driver.Press(Keys.Z);
                driver.Tick();
                Assert.False(driver.Menu.atMenu);
                Assert.Equal(2, driver.Count("sound: play DreamTheme"));
            }
        }

        [Fact]
        public async Task J4_EscapeAtTheTitleShowsTheStoreAndEndsOnceTheGuideCloses()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.Tick();
                driver.Press(Keys.Escape);
                Assert.Contains("store: shown to pad One", driver.Output);
                Assert.True(Guide.IsVisible);

                // The game loop runs on another thread and must return within 15 seconds, once the
                // Guide has closed.
                Task run = Task.Run(() => driver.Game.Run());
                Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(15))));
                Assert.False(Guide.IsVisible);
            }
        }
    }
}
