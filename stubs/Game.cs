// Stand-in for the XNA Game Studio 2.0 framework (not the real library): the game loop. Run steps
// at a fixed 1/60 s paced to real time until Exit; Tick runs one step unpaced, for tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        readonly GameComponentCollection components;
        readonly GameServiceContainer services = new GameServiceContainer();
        readonly GameWindow window = new GameWindow();
        internal GraphicsDeviceManager graphicsDeviceManager;
        bool started;
        bool exiting;

        public Game()
        {
            components = new GameComponentCollection(this);
        }

        public GameComponentCollection Components => components;
        public GameServiceContainer Services => services;
        public GameWindow Window => window;

        /// <summary>Initialized components initialize at once when added.</summary>
        internal bool Started => started;

        public void Run()
        {
            if (!started) StartUp();
            TerminalInput terminal = Console.IsInputRedirected ? null : new TerminalInput();
            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan next = TimeSpan.Zero;
            while (!exiting)
            {
                terminal?.Poll(clock.Elapsed);
                RunStep();
                next += Step;
                TimeSpan wait = next - clock.Elapsed;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            }
        }

        /// <summary>Runs one step without pacing; the first Tick does Run's start-up.</summary>
        public void Tick()
        {
            if (!started) StartUp();
            RunStep();
        }

        public void Exit()
        {
            exiting = true;
        }

        void StartUp()
        {
            graphicsDeviceManager?.CreateDevice();
            Console.WriteLine("window: \"" + window.Title + "\" " + window.ClientBounds.Width + "x" + window.ClientBounds.Height);
            Initialize();
            started = true;
        }

        void RunStep()
        {
            GameTime gameTime = new GameTime(Step);
            Guide.Advance();
            Update(gameTime);
            Draw(gameTime);
        }

        protected virtual void Initialize()
        {
            for (int i = 0; i < components.Count; i++)
                components[i].InitializeOnce();
            LoadGraphicsContent(true);
        }

        protected virtual void LoadGraphicsContent(bool loadAllContent) { }

        protected virtual void UnloadGraphicsContent(bool unloadAllContent) { }

        /// <summary>
        /// In this stub, components update in the order they sit in the collection, and each one
        /// updates. XNA's game updates only enabled components, sorted by UpdateOrder.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in components.ToList())
                component.Update(gameTime);
        }

        /// <summary>
        /// Every drawable component draws here, sorted by DrawOrder with ties kept in the order
        /// they were added. XNA's game skips components whose Visible is false, and this stub has
        /// no Visible to test.
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
            foreach (DrawableGameComponent component in components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder).ToList())
                component.Draw(gameTime);
        }

        public void Dispose()
        {
            UnloadGraphicsContent(true);
        }
    }

    public class GameTime
    {
        public GameTime(TimeSpan elapsedGameTime)
        {
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get; }
    }

    public class GameWindow
    {
        public string Title { get; set; } = "";

        /// <summary>The back buffer's size, as the graphics device manager set it.</summary>
        public Rectangle ClientBounds { get; internal set; } = new Rectangle(0, 0, 800, 600);
    }

    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// This stub has no AddService, so nothing is ever stored and GetService always returns
        /// null. XNA's container returns whatever AddService registered for that type.
        /// </summary>
        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out object service) ? service : null;
    }

    public class GameComponent
    {
        bool initialized;

        public GameComponent(Game game)
        {
            Game = game;
        }

        public Game Game { get; }

        internal void InitializeOnce()
        {
            if (initialized) return;
            initialized = true;
            Initialize();
        }

        public virtual void Initialize() { }

        public virtual void Update(GameTime gameTime) { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game) : base(game) { }

        public int DrawOrder { get; set; }

        public GraphicsDevice GraphicsDevice => Game.graphicsDeviceManager?.GraphicsDevice;

        public override void Initialize()
        {
            base.Initialize();
            LoadGraphicsContent(true);
        }

        protected virtual void LoadGraphicsContent(bool loadAllContent) { }

        protected virtual void UnloadGraphicsContent(bool unloadAllContent) { }

        public virtual void Draw(GameTime gameTime) { }
    }

    /// <summary>The game's components in order; once the game has started, a component added or
    /// inserted is initialized at once.</summary>
    public class GameComponentCollection : IEnumerable<GameComponent>
    {
        readonly List<GameComponent> items = new List<GameComponent>();
        readonly Game game;

        internal GameComponentCollection(Game game)
        {
            this.game = game;
        }

        public int Count => items.Count;

        public GameComponent this[int index] => items[index];

        public void Add(GameComponent component) => Insert(items.Count, component);

        public void Insert(int index, GameComponent component)
        {
            items.Insert(index, component);
            if (game.Started) component.InitializeOnce();
        }

        public bool Remove(GameComponent component) => items.Remove(component);

        public void RemoveAt(int index) => items.RemoveAt(index);

        public void Clear() => items.Clear();

        public IEnumerator<GameComponent> GetEnumerator() => items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
