/*
 * Runs the whole game through GameDriver to check the saved high score and the trial rules. It
 * covers loading the score when play starts, saving it as XML on each return to the title, ending
 * a trial at level six or on the third game over with the store shown, shots standing still while
 * the Guide is open, and the full version playing through to the win. The score file's relative
 * path is learnt once, lazily, from a real save. WithScoreFile then plants text at that path under
 * a fresh save root. Guide visibility and trial mode are static, so tests that open the Guide
 * close it in finally, and the full-version test restores trial mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Obmetra.Tests
{
    public class SavedScoreAndTrialTests
    {
        // The score file's place under the save root, as the game itself first saves it.
        static readonly Lazy<string> scoreFile = new Lazy<string>(() =>
        {
            // The path is kept relative so it can be re-rooted under any later driver's save root;
            // this first driver is disposed once the path is found.
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                GiveUp(driver);
                return Path.GetRelativePath(driver.SaveRoot, SavedFile(driver));
            }
        });

        /// <summary>
        /// Single throws if the root holds no XML file or more than one, so each save root is
        /// expected to hold exactly one score file.
        /// </summary>
        static string SavedFile(GameDriver driver) =>
            Directory.GetFiles(driver.SaveRoot, "*.xml", SearchOption.AllDirectories).Single();

        // A new game with the given text (or none) in its score file.
        static GameDriver WithScoreFile(string text)
        {
            string relative = scoreFile.Value; // found before the new driver points the save root at its folder
            GameDriver driver = new GameDriver();
            // Null means no file at all, whereas an empty string still writes an empty file.
            if (text == null) return driver;
            string path = Path.Combine(driver.SaveRoot, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return driver;
        }

        /// <summary>
        /// The file is expected to hold an int written by XmlSerializer, whose root element is
        /// &lt;int&gt;.
        /// </summary>
        static int ReadScore(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                return (int)new XmlSerializer(typeof(int)).Deserialize(stream);
        }

        static void GiveUp(GameDriver driver)
        {
            driver.Press(Keys.Escape);
            // Escape during play leads back to the title within 100 ticks.
            driver.TickUntil(() => driver.Menu.atMenu, 100, "the return to the title");
        }

        static void StartAgain(GameDriver driver)
        {
            // Z is accepted only once the title's noPlay guard has counted down to zero; play then
            // starts within 40 ticks.
            driver.TickUntil(() => driver.Menu.noPlay <= 0, 100, "the title's guard");
            driver.Press(Keys.Z);
            driver.TickUntil(() => driver.Menu.gameStart, 40, "the fade to play");
        }

        static void AssertCanPlay(GameDriver driver, bool expected)
        {
            // The game, boss, player and menu are compared as one array, so a failure shows which
            // flag broke step.
            Assert.Equal(new[] { expected, expected, expected, expected },
                new[] { driver.Game.canPlay, driver.Boss.canPlay, driver.Player.canPlay, driver.Menu.canPlay });
        }

        // Later tests need the Guide closed: it stays open 120 frames and its state is static.
        static void CloseGuide(GameDriver driver) =>
            driver.TickUntil(() => !Guide.IsVisible, 130, "the Guide's closing");

        static async Task AssertEndsOnceTheGuideCloses(GameDriver driver)
        {
            Assert.Contains("store: shown to pad One", driver.Output);
            Assert.True(Guide.IsVisible);
            // The game loop runs on another thread, and the test expects it to return within 15
            // seconds, with the Guide by then closed.
            Task run = Task.Run(() => driver.Game.Run());
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(15))));
            Assert.False(Guide.IsVisible);
        }

        [Fact]
        public void J18_StartingPlayLoadsTheSavedScoreAndTheTitleShowsIt()
        {
            using (GameDriver driver = WithScoreFile("<?xml version=\"1.0\" encoding=\"utf-8\"?><int>4250</int>"))
            {
                // Before play the title shows 0, because the file is read only when play starts.
                driver.Tick();
                Assert.Equal(0, driver.Menu.highScore);

                driver.StartPlay();
                GiveUp(driver);
                Assert.Equal(4250, driver.Menu.highScore);
            }
        }

        [Fact]
        public void J18_NoFileOrAFileThatDoesNotParseLeavesTheHighScoreAsItWas()
        {
            // Each case is a missing file, an empty file, non-XML text, a non-number, or the wrong
            // root element, and in every case the high score must stay 0.
            foreach (string text in new[] { null, "", "not a score", "<int>many</int>", "<string>4250</string>" })
                using (GameDriver driver = WithScoreFile(text))
                {
                    driver.StartPlay();
                    Assert.Equal(0, driver.Menu.highScore);
                    GiveUp(driver);
                    Assert.Equal(0, driver.Menu.highScore);
                }
        }

        [Fact]
        public void J19_EveryReturnToTheTitleSavesTheBestScoreAsXmlAndANewGameLoadsIt()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.StartPlay();
                driver.Player.score_n = 1234;
                GiveUp(driver);
                string file = SavedFile(driver);
                Assert.Equal(1234, ReadScore(file));

                // The second game scores only 99 and runs out of lives, and the file keeps 1234
                // because only the best score is kept.
                StartAgain(driver);
                driver.Player.score_n = 99;
                driver.Player.lives = 0;
                driver.TickUntil(() => driver.Menu.atMenu, 100, "the return to the title");
                Assert.Equal(1234, ReadScore(file));

                // A new driver on the same save root must load the 1234.
                using (GameDriver later = new GameDriver(driver.SaveRoot))
                {
                    later.StartPlay();
                    GiveUp(later);
                    Assert.Equal(1234, later.Menu.highScore);
                }
            }
        }

        [Fact]
        public void J19_ASaveReplacesALongerUnreadableFileWhole()
        {
            // The 300 nines outlast the new text. Reading back 1234 shows the file was replaced
            // whole, because an in-place write would leave a trailing tail.
            using (GameDriver driver = WithScoreFile("<int>" + new string('9', 300) + "</int>"))
            {
                driver.StartPlay();
                driver.Player.score_n = 1234;
                GiveUp(driver);
                Assert.Equal(1234, ReadScore(SavedFile(driver)));
            }
        }

        // A gamer not on Live would end without the store; the stand-in's one profile is always on
        // Live, so that branch cannot be reached here.
        [Fact]
        public async Task J20_ReachingLevelSixInTrialStopsPlayShowsTheStoreAndEnds()
        {
            using (GameDriver driver = new GameDriver())
                try
                {
                    driver.StartPlay();
                    // The intro takes level 5 to 6 within 310 ticks, and at 6 a trial stops play.
                    driver.Boss.levelNumber = 5;
                    driver.Tick();
                    AssertCanPlay(driver, true);

                    // The intro moves the level number on to 6.
                    driver.TickUntil(() => driver.Output.Contains("store: shown"), 310, "the store");
                    Assert.Equal(6, driver.Boss.levelNumber);
                    AssertCanPlay(driver, false);
                    await AssertEndsOnceTheGuideCloses(driver);
                }
                finally
                {
                    CloseGuide(driver);
                }
        }

        [Fact]
        public async Task J20_TheThirdGameOverInTrialStopsPlayShowsTheStoreAndEnds()
        {
            using (GameDriver driver = new GameDriver())
                try
                {
                    driver.StartPlay();
                    GiveUp(driver);
                    StartAgain(driver);
                    GiveUp(driver);
                    StartAgain(driver);
                    // Two game overs keep play going with no store shown; the third stops it.
                    AssertCanPlay(driver, true);
                    Assert.DoesNotContain("store: shown", driver.Output);

                    GiveUp(driver);
                    AssertCanPlay(driver, false);
                    await AssertEndsOnceTheGuideCloses(driver);
                }
                finally
                {
                    CloseGuide(driver);
                }
        }

        [Fact]
        public void J21_WhileTheGuideShowsBulletsPlayerMissilesBossShotsAndBlockShotsStandStill()
        {
            using (GameDriver driver = new GameDriver())
                try
                {
                    driver.StartPlay();
                    driver.SkipIntro();
                    // The waits and the X and Z presses leave all four kinds of shot in flight,
                    // which the check on kinds below confirms.
                    driver.TickUntil(() => driver.Boss.blockPArray.Count > 0, 60, "a block shot");
                    driver.Press(Keys.X);
                    // Without the lined-up blocks the boss turns and fires again.
                    foreach (Block block in driver.Boss.blockArray.Where(b => b.animationTime < 27)) block.amIGarbage = true;
                    driver.TickUntil(() => driver.Boss.bProjectileArray.Count > 0, 60, "a boss shot");
                    driver.Press(Keys.Z);

                    // The Guide is opened directly, and each moving entity's position is recorded
                    // before any further tick.
                    Guide.ShowMarketplace(PlayerIndex.One);
                    var moving = driver.Player.bullets.Select(o => ("bullet", o.entity))
                        .Concat(driver.Player.pMissileList.Select(o => ("missile", o.entity)))
                        .Concat(driver.Boss.bProjectileArray.Select(o => ("boss shot", o.entity)))
                        .Concat(driver.Boss.blockPArray.Select(o => ("block shot", o.entity)))
                        .Select(m => (kind: m.Item1, entity: m.Item2, at: m.Item2.position)).ToList();
                    // All four kinds must be present, so the freeze check cannot pass on an empty
                    // list.
                    Assert.Equal(new[] { "block shot", "boss shot", "bullet", "missile" },
                        moving.Select(m => m.kind).Distinct().OrderBy(k => k));
                    driver.Tick(10);
                    Assert.Equal(moving.Select(m => (m.kind, m.at)), moving.Select(m => (m.kind, m.entity.position)));
                }
                finally
                {
                    CloseGuide(driver);
                }
        }

        [Fact]
        public void J21_DuringTheTitleGuardPlayIsHeldWhileTheGuideIsOpen()
        {
            using (GameDriver driver = new GameDriver())
                try
                {
                    driver.Tick();
                    // While the noPlay guard runs, an open Guide holds play; once the guard is
                    // over, play resumes even though the Guide is still visible.
                    AssertCanPlay(driver, true);

                    Guide.ShowMarketplace(PlayerIndex.One);
                    while (driver.Menu.noPlay > 0)
                    {
                        driver.Tick();
                        AssertCanPlay(driver, false);
                    }
                    driver.Tick();
                    Assert.True(Guide.IsVisible);
                    AssertCanPlay(driver, true);
                }
                finally
                {
                    CloseGuide(driver);
                }
        }

        [Fact]
        public void J22_TheFullVersionPlaysPastLevelSixToTheWinAndBackToTheTitle()
        {
            // Reflection sets Guide's private static isTrialMode to false, and finally restores it
            // to true, because other tests share that static state.
            FieldInfo trial = typeof(Guide).GetField("isTrialMode", BindingFlags.NonPublic | BindingFlags.Static);
            using (GameDriver driver = new GameDriver())
                try
                {
                    trial.SetValue(null, false);
                    Assert.False(Guide.IsTrialMode);
                    driver.StartPlay();
                    BossOne boss = driver.Boss;
                    while (boss.levelNumber <= boss.maxLevel)
                    {
                        // Each level waits out its intro, clears every block, then expects the
                        // level's end within 5 ticks: either a new intro or a dead boss past
                        // maxLevel.
                        driver.TickUntil(() => boss.levelCountDown <= 0, 310, "the intro to level " + boss.levelNumber);
                        AssertCanPlay(driver, true);
                        foreach (Block block in boss.blockArray) block.amIGarbage = true;
                        driver.TickUntil(() => boss.levelCountDown > 0 || boss.State == "dead" && boss.levelNumber > boss.maxLevel,
                            5, "the level's end");
                    }

                    // The music stops, and the player draws "You win" for a dead boss on the level
                    // after the last.
                    driver.Tick();
                    Assert.Equal(1, driver.Count("sound: stop DreamTheme"));
                    Assert.Equal("dead", boss.State);
                    Assert.Equal(boss.maxLevel + 1, boss.levelNumber);
                    Assert.True(driver.Player.lives > 0 && !driver.Menu.atMenu);
                    Assert.DoesNotContain("store: shown", driver.Output);
                    int best = driver.Player.score_n;

                    // After 189 ticks the win is still showing, and the return to the title comes
                    // within the next 15. The save then holds the final score.
                    driver.Tick(189);
                    Assert.False(driver.Menu.atMenu);
                    driver.TickUntil(() => driver.Menu.atMenu, 15, "the return to the title");
                    Assert.Equal(best, ReadScore(SavedFile(driver)));
                }
                finally
                {
                    trial.SetValue(null, true);
                }
        }
    }
}
