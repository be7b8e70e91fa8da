// Stand-in for the XNA Game Studio 2.0 framework (not the real library): keyboard, game pads and
// mouse. The held keys and pad states are static, as in XNA; Run's terminal reader sets them each
// frame, and tests set them directly through SetKeys and SetState. Only pad One is connected unless
// a test sets another; there is no mouse.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public enum Keys { None, Up, Down, Left, Right, Z, X, Escape }

    public enum ButtonState { Released, Pressed }

    [Flags]
    public enum Buttons { None = 0, A = 1, B = 2, Back = 4, DPadUp = 8, DPadDown = 16, DPadLeft = 32, DPadRight = 64 }

    public struct KeyboardState
    {
        readonly Keys[] down;

        internal KeyboardState(Keys[] down)
        {
            this.down = down;
        }

        public bool IsKeyDown(Keys key) => down != null && Array.IndexOf(down, key) >= 0;
    }

    public static class Keyboard
    {
        static Keys[] held = new Keys[0];

        public static KeyboardState GetState() => new KeyboardState(held);

        /// <summary>Sets the keys that are held down from now on.</summary>
        public static void SetKeys(params Keys[] keys)
        {
            held = (Keys[])keys.Clone();
        }
    }

    public struct GamePadButtons
    {
        public ButtonState A { get; internal set; }
        public ButtonState B { get; internal set; }
        public ButtonState Back { get; internal set; }
    }

    public struct GamePadDPad
    {
        public ButtonState Up { get; internal set; }
        public ButtonState Down { get; internal set; }
        public ButtonState Left { get; internal set; }
        public ButtonState Right { get; internal set; }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get; internal set; }
        public GamePadDPad DPad { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
    }

    public static class GamePad
    {
        static readonly Dictionary<PlayerIndex, GamePadState> states = new Dictionary<PlayerIndex, GamePadState>();

        public static GamePadState GetState(PlayerIndex playerIndex) =>
            states.TryGetValue(playerIndex, out GamePadState state) ? state : new GamePadState();

        /// <summary>Sets the buttons held down on a pad, and its left stick, from now on.</summary>
        public static void SetState(PlayerIndex playerIndex, Buttons buttons, Vector2 leftThumbStick = default)
        {
            states[playerIndex] = new GamePadState
            {
                Buttons = new GamePadButtons { A = Held(buttons, Buttons.A), B = Held(buttons, Buttons.B), Back = Held(buttons, Buttons.Back) },
                DPad = new GamePadDPad
                {
                    Up = Held(buttons, Buttons.DPadUp),
                    Down = Held(buttons, Buttons.DPadDown),
                    Left = Held(buttons, Buttons.DPadLeft),
                    Right = Held(buttons, Buttons.DPadRight)
                },
                ThumbSticks = new GamePadThumbSticks { Left = leftThumbStick }
            };
        }

        static ButtonState Held(Buttons buttons, Buttons button) =>
            (buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
    }

    public struct MouseState
    {
    }

    public static class Mouse
    {
        public static MouseState GetState() => new MouseState();

        public static void SetPosition(int x, int y) { }
    }

    /// <summary>
    /// Reads the keys that arrived on the terminal, without waiting. Arrows, z, x and Escape are the
    /// keyboard's; a, b and Backspace are pad One's A, B and Back. A terminal sends no key-up, so a
    /// key stays down for HoldTime after its last arrival.
    /// </summary>
    internal class TerminalInput
    {
        static readonly TimeSpan HoldTime = TimeSpan.FromSeconds(0.15);

        readonly Dictionary<Keys, TimeSpan> keyArrivals = new Dictionary<Keys, TimeSpan>();
        readonly Dictionary<Buttons, TimeSpan> buttonArrivals = new Dictionary<Buttons, TimeSpan>();

        internal void Poll(TimeSpan now)
        {
            while (Console.KeyAvailable)
            {
                ConsoleKeyInfo info = Console.ReadKey(true);
                Keys key = ToKey(info);
                Buttons button = ToButton(info);
                if (key != Keys.None) keyArrivals[key] = now;
                if (button != Buttons.None) buttonArrivals[button] = now;
            }
            List<Keys> keys = new List<Keys>();
            foreach (KeyValuePair<Keys, TimeSpan> arrival in keyArrivals)
                if (now - arrival.Value < HoldTime) keys.Add(arrival.Key);
            Buttons buttons = Buttons.None;
            foreach (KeyValuePair<Buttons, TimeSpan> arrival in buttonArrivals)
                if (now - arrival.Value < HoldTime) buttons |= arrival.Key;
            Keyboard.SetKeys(keys.ToArray());
            GamePad.SetState(PlayerIndex.One, buttons);
        }

        static Keys ToKey(ConsoleKeyInfo info)
        {
            switch (info.Key)
            {
                case ConsoleKey.UpArrow: return Keys.Up;
                case ConsoleKey.DownArrow: return Keys.Down;
                case ConsoleKey.LeftArrow: return Keys.Left;
                case ConsoleKey.RightArrow: return Keys.Right;
                case ConsoleKey.Escape: return Keys.Escape;
            }
            switch (char.ToLowerInvariant(info.KeyChar))
            {
                case 'z': return Keys.Z;
                case 'x': return Keys.X;
            }
            return Keys.None;
        }

        static Buttons ToButton(ConsoleKeyInfo info)
        {
            if (info.Key == ConsoleKey.Backspace) return Buttons.Back;
            switch (char.ToLowerInvariant(info.KeyChar))
            {
                case 'a': return Buttons.A;
                case 'b': return Buttons.B;
            }
            return Buttons.None;
        }
    }
}
