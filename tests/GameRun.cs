using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Shooting_Range;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shooting_Range.Tests
{
    /// <summary>
    /// Starts the real Game1 (window under Xvfb, content loaded), hands out the GameFunctions it
    /// holds, and plays the player's part: keys, pointer and left button (through xdotool).
    /// </summary>
    sealed class GameRun : IDisposable
    {
        public static readonly TimeSpan StepTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        public readonly Game1 Game;
        public readonly GameFunctions Functions;

        public GameRun()
        {
            // A disposed game shuts MonoGame's sound system down but leaves it marked started; mark
            // it not started so that this game starts it again.
            FieldInfo sound = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            sound.SetValue(null, Enum.ToObject(sound.FieldType, 0));
            Game = new Game1();
            Functions = (GameFunctions)typeof(Game1)
                .GetField("gameFunctions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            Frame();
        }

        /// <summary>
        /// One frame as the game's own loop runs it: SDL's pending window and input events, then
        /// a tick (update and draw).
        /// </summary>
        public void Frame()
        {
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(platform, null);
            Game.RunOneFrame();
        }

        /// <summary>
        /// A frame with the key up, then one with it held: MonoGame's SDL keyboard reads its pressed
        /// keys from this list.
        /// </summary>
        public void Press(Keys key)
        {
            List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Frame();
            keys.Add(key);
            Frame();
            keys.Remove(key);
        }

        /// <summary>
        /// Moves the pointer over (x, y) in the window, then a frame with the left button pressed
        /// on the X display.
        /// </summary>
        public void Click(int x, int y)
        {
            Hover(x, y);
            Xdotool("mousedown 1");
            Frame();
            Xdotool("mouseup 1");
        }

        public void Hover(int x, int y)
        {
            Mouse.SetPosition(x, y);
            Frame();
        }

        static void Xdotool(string args)
        {
            Process.Start("xdotool", args).WaitForExit();
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Functions.Update(StepTime);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
