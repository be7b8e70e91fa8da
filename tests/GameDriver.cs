using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The stand-in's input, Guide and storage state is static, as XNA's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obmetra.Tests
{
    /// <summary>
    /// Drives the real Game1 frame by frame through the stand-in's Tick and input, with the
    /// printed lines captured and saved games in a temporary folder.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        public readonly Game1 Game;
        public readonly string SaveRoot;
        readonly StringWriter output = new StringWriter();
        readonly TextWriter originalOut = Console.Out;

        public GameDriver(string saveRoot = null)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            SaveRoot = saveRoot ?? Path.Combine(Path.GetTempPath(), "obmetra-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("OBMETRA_SAVE_ROOT", SaveRoot);
            Release();
            Console.SetOut(output);
            Game = new Game1();
        }

        public string Output => output.ToString();

        public Menu Menu => Game.Components.OfType<Menu>().Single();
        public Player Player => Game.Components.OfType<Player>().Single();
        public BossOne Boss => Game.Components.OfType<BossOne>().Single();

        public void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Game.Tick();
        }

        /// <summary>Ticks until the condition holds, failing after the given number of frames.</summary>
        public void TickUntil(Func<bool> condition, int maxFrames, string what)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Game.Tick();
            Assert.True(condition(), what + " did not happen within " + maxFrames + " frames");
        }

        public static void Release()
        {
            Keyboard.SetKeys();
            foreach (PlayerIndex pad in Enum.GetValues(typeof(PlayerIndex)))
                GamePad.SetState(pad, Buttons.None);
        }

        /// <summary>Holds the keys for the given frames, then lets them go.</summary>
        public void Press(Keys key, int frames = 1)
        {
            Keyboard.SetKeys(key);
            Tick(frames);
            Release();
        }

        public void Press(PlayerIndex pad, Buttons buttons, int frames = 1)
        {
            GamePad.SetState(pad, buttons);
            Tick(frames);
            Release();
        }

        /// <summary>From a new game: past the title's guard, pad One claims control and play starts.</summary>
        public void StartPlay()
        {
            Tick();
            TickUntil(() => Menu.noPlay <= 0, 100, "the title's guard");
            Press(PlayerIndex.One, Buttons.A);
            TickUntil(() => Menu.gameStart, 40, "the fade to play");
        }

        /// <summary>Ticks through the level intro, after which input is taken.</summary>
        public void SkipIntro()
        {
            TickUntil(() => Boss.levelCountDown <= 0, 400, "the end of the level intro");
        }

        /// <summary>Makes the ship invincible for the rest of the test.</summary>
        public void Shield()
        {
            Player.invincible = true;
            Player.invincibleCount = 1000000;
        }

        /// <summary>The small explosions (player hits) or the large ones (boss kills).</summary>
        public Explosions Explosions(bool large) =>
            Game.Components.OfType<Explosions>().Single(e => e.explosionRequestList == (large ? Boss.explosionList : Player.explosionList));

        public int Count(string line) =>
            Output.Split('\n').Count(l => l.TrimEnd('\r') == line);

        /// <summary>Reads a private field of the game's own code.</summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        public void Dispose()
        {
            Release();
            Console.SetOut(originalOut);
            Game.Dispose();
            if (Directory.Exists(SaveRoot)) Directory.Delete(SaveRoot, true);
        }
    }
}
