// Stand-in for the XNA Framework 3.1 runtime: the game loop, its components and the lines that the
// stand-in prints on standard output in place of a screen, speakers and rumble motors.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    /// <summary>
    /// The one place that prints: each line starts with the game time in seconds.
    /// </summary>
    internal static class StandIn
    {
        internal static long Ticks;
        internal static readonly List<string> Drawn = new List<string>();
        static string lastScreen;

        internal static void Print(string kind, string text)
        {
            Console.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:F2} {1}: {2}", Ticks / 60.0, kind, text));
        }

        internal static string Pad(PlayerIndex index) { return ((int)index + 1).ToString(CultureInfo.InvariantCulture); }

        internal static void Reset()
        {
            Ticks = 0;
            Drawn.Clear();
            lastScreen = null;
        }

        /// <summary>
        /// Prints what a Draw drew when it differs from the last printed frame; repeats in a row
        /// collapse as "name xN".
        /// </summary>
        internal static void EndFrame()
        {
            List<string> parts = new List<string>();
            for (int i = 0; i < Drawn.Count; )
            {
                int n = 1;
                while (i + n < Drawn.Count && Drawn[i + n] == Drawn[i])
                    n++;
                parts.Add(n > 1 ? Drawn[i] + " x" + n : Drawn[i]);
                i += n;
            }
            string screen = string.Join(", ", parts);
            if (screen != lastScreen)
                Print("screen", screen);
            lastScreen = screen;
            Drawn.Clear();
        }
    }

    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; private set; }

        public GameTime(TimeSpan elapsedGameTime) { ElapsedGameTime = elapsedGameTime; }
    }

    public class GameComponent
    {
        public GameComponent(Game game) { }
    }

    public class GameComponentCollection : Collection<GameComponent> { }

    public class GraphicsDeviceManager
    {
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }
        public bool PreferMultiSampling { get; set; }
        public GraphicsDevice GraphicsDevice { get; private set; }

        public GraphicsDeviceManager(Game game)
        {
            GraphicsDevice = new GraphicsDevice();
            game.graphicsDeviceManager = this;
        }

        /// <summary>
        /// The viewport becomes the preferred back buffer.
        /// </summary>
        public void ApplyChanges()
        {
            GraphicsDevice.Viewport = new Viewport(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }

    /// <summary>
    /// Fixed step of 1/60 s. Run plays the commands read from standard input (see Input.cs).
    /// </summary>
    public class Game : IDisposable
    {
        static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        internal GraphicsDeviceManager graphicsDeviceManager;
        bool initialized, exiting;

        public ContentManager Content { get; private set; }
        public GameComponentCollection Components { get; private set; }
        public GraphicsDevice GraphicsDevice { get { return graphicsDeviceManager == null ? null : graphicsDeviceManager.GraphicsDevice; } }

        public Game()
        {
            StandIn.Reset();
            GamePad.Reset();
            Content = new ContentManager(this);
            Components = new GameComponentCollection();
        }

        /// <summary>
        /// Initializes the game, then ticks until Exit, or until standard input has ended and its
        /// last command is done. Real time (60 ticks a second) is kept only on a terminal.
        /// </summary>
        public void Run()
        {
            bool terminal = !Console.IsInputRedirected;
            InputScript script = new InputScript(Console.In, terminal);
            DateTime start = DateTime.UtcNow;
            Tick(false);
            while (!exiting && script.Advance())
            {
                Tick();
                if (terminal)
                {
                    TimeSpan ahead = start + TimeSpan.FromTicks(Step.Ticks * StandIn.Ticks) - DateTime.UtcNow;
                    if (ahead > TimeSpan.Zero)
                        Thread.Sleep(ahead);
                }
            }
        }

        /// <summary>
        /// One Update and one Draw, after Initialize on the first call.
        /// </summary>
        public void Tick()
        {
            Tick(true);
        }

        void Tick(bool step)
        {
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
            if (!step || exiting)
                return;
            GameTime gameTime = new GameTime(Step);
            Update(gameTime);
            StandIn.Drawn.Clear();
            Draw(gameTime);
            StandIn.EndFrame();
            StandIn.Ticks++;
        }

        public void Exit() { exiting = true; }

        protected virtual void Initialize() { LoadContent(); }
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        public void Dispose() { UnloadContent(); }
    }
}
