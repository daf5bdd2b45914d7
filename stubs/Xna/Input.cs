// Stand-in for the XNA Framework 3.1 gamepad: four pads whose buttons come from commands on
// standard input (InputScript), or from GamePad.SetState in a test. Rumble is printed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        DPadUp = 1,
        DPadDown = 2,
        DPadLeft = 4,
        DPadRight = 8,
        Start = 16,
        Back = 32,
        LeftShoulder = 256,
        RightShoulder = 512,
        A = 4096,
        B = 8192,
        X = 16384,
        Y = 32768,
        LeftThumbstickLeft = 2097152,
        LeftThumbstickUp = 268435456,
        LeftThumbstickDown = 536870912,
        LeftThumbstickRight = 1073741824
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }
    }

    public struct GamePadState
    {
        readonly Buttons buttons;

        internal GamePadState(Buttons buttons) { this.buttons = buttons; }

        public bool IsButtonDown(Buttons button) { return (buttons & button) == button; }
        public bool IsButtonUp(Buttons button) { return !IsButtonDown(button); }

        /// <summary>
        /// The LeftThumbstick* buttons push the left stick fully that way.
        /// </summary>
        public GamePadThumbSticks ThumbSticks
        {
            get
            {
                float x = (IsButtonDown(Buttons.LeftThumbstickRight) ? 1 : 0) - (IsButtonDown(Buttons.LeftThumbstickLeft) ? 1 : 0);
                float y = (IsButtonDown(Buttons.LeftThumbstickUp) ? 1 : 0) - (IsButtonDown(Buttons.LeftThumbstickDown) ? 1 : 0);
                return new GamePadThumbSticks { Left = new Vector2(x, y) };
            }
        }
    }

    public static class GamePad
    {
        static readonly Buttons[] held = new Buttons[4];

        public static GamePadState GetState(PlayerIndex playerIndex) { return new GamePadState(held[(int)playerIndex]); }

        /// <summary>
        /// Stand-in only: holds these buttons on that pad until the next call (Buttons 0 releases).
        /// </summary>
        public static void SetState(PlayerIndex playerIndex, Buttons buttons) { held[(int)playerIndex] = buttons; }

        internal static void Reset() { Array.Clear(held); }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            StandIn.Print("vibration", string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", StandIn.Pad(playerIndex), leftMotor, rightMotor));
            return true;
        }
    }

    /// <summary>
    /// Plays commands, one a line: "[pad:]Button[+Button...] [ms]" holds the buttons on pad 1-4
    /// (default 1) for ms (default one tick), then releases them for one tick; "wait ms" lets time
    /// pass with nothing held. On a terminal the game goes on ticking while no command waits.
    /// </summary>
    internal class InputScript
    {
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly Queue<KeyValuePair<int, Buttons>> ticks = new Queue<KeyValuePair<int, Buttons>>();
        readonly bool terminal;

        internal InputScript(TextReader input, bool terminal)
        {
            this.terminal = terminal;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Sets the pads for the next tick; false once input has ended and its last command is done.
        /// </summary>
        internal bool Advance()
        {
            while (ticks.Count == 0)
            {
                string line;
                if (terminal ? !lines.TryTake(out line) : !lines.TryTake(out line, Timeout.Infinite))
                {
                    if (lines.IsCompleted)
                        return false;
                    ticks.Enqueue(new KeyValuePair<int, Buttons>(0, 0));
                }
                else
                    Parse(line);
            }
            KeyValuePair<int, Buttons> tick = ticks.Dequeue();
            for (int i = 0; i < 4; i++)
                GamePad.SetState((PlayerIndex)i, i == tick.Key ? tick.Value : 0);
            return true;
        }

        void Parse(string line)
        {
            string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            int ms = 0;
            if (words.Length > 1 && !int.TryParse(words[1], NumberStyles.None, CultureInfo.InvariantCulture, out ms))
            {
                Console.Error.WriteLine("input: not a time in ms: " + line);
                return;
            }
            int count = Math.Max(1, (int)Math.Round(ms * 60 / 1000.0));
            if (words[0].Equals("wait", StringComparison.OrdinalIgnoreCase))
            {
                for (int i = 0; i < count; i++)
                    ticks.Enqueue(new KeyValuePair<int, Buttons>(0, 0));
                return;
            }
            int pad = 0;
            string names = words[0];
            int colon = names.IndexOf(':');
            if (colon >= 0)
            {
                if (!int.TryParse(names.Substring(0, colon), out pad) || pad < 1 || pad > 4)
                {
                    Console.Error.WriteLine("input: pad must be 1-4: " + line);
                    return;
                }
                pad--;
                names = names.Substring(colon + 1);
            }
            Buttons buttons = 0;
            foreach (string name in names.Split('+'))
            {
                Buttons button;
                if (!Enum.TryParse(name, true, out button) || int.TryParse(name, out _))
                {
                    Console.Error.WriteLine("input: unknown button " + name + ": " + line);
                    return;
                }
                buttons |= button;
            }
            for (int i = 0; i < count; i++)
                ticks.Enqueue(new KeyValuePair<int, Buttons>(pad, buttons));
            ticks.Enqueue(new KeyValuePair<int, Buttons>(pad, 0));
        }
    }
}
