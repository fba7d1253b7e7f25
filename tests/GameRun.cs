using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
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

        delegate int AttachVirtual(int type, int axes, int buttons, int hats);
        delegate IntPtr OpenJoystick(int index);
        delegate int SetVirtualButton(IntPtr joystick, int button, byte value);

        /// <summary>
        /// Holds a gamepad's Back button for some frames: SDL's virtual game controller, plugged
        /// into the SDL library that MonoGame loaded.
        /// </summary>
        public void HoldBack(int frames)
        {
            IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            T Export<T>(string name) => Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(sdl, name));
            // A game controller with SDL's 6 axes and 15 buttons; button 4 is Back.
            IntPtr pad = Export<OpenJoystick>("SDL_JoystickOpen")(Export<AttachVirtual>("SDL_JoystickAttachVirtual")(1, 6, 15, 0));
            Frame();
            Export<SetVirtualButton>("SDL_JoystickSetVirtualButton")(pad, 4, 1);
            for (int i = 0; i < frames; i++)
                Frame();
            Export<SetVirtualButton>("SDL_JoystickSetVirtualButton")(pad, 4, 0);
            Frame();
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

        /// <summary>Clicks the middle of a button, as a player does.</summary>
        public void Click(Button button)
        {
            Click(button.ButtonSprite.PositionX, button.ButtonSprite.PositionY);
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

        /// <summary>
        /// The active targets in the world, in the order the game tests them.
        /// </summary>
        public List<Object> Targets
        {
            get { return Functions.Graphics.WorldObjects.FindAll(o => o.IsActive && o.Type == ObjectType.TARGET); }
        }

        /// <summary>
        /// The disk that shows a logic round's goal, drawn in view space.
        /// </summary>
        public Object Goal
        {
            get
            {
                List<Object> view = (List<Object>)typeof(GraphicsManager)
                    .GetField("m_ViewObjectList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Functions.Graphics);
                return view.Find(o => o.IsActive && o.Type == ObjectType.TARGET);
            }
        }

        /// <summary>
        /// Aims, as the mouse does, so that the bullet meets the target's centre where the target
        /// will be, fires as a click does, and steps until the bullet is gone or the game ended.
        /// </summary>
        public Object Shoot(Object target)
        {
            Vector3 barrel = Functions.GunBarrelPosition;
            int steps = (int)Math.Ceiling((target.Position - barrel).Length() / 100 - 1);
            Vector3 aim = target.Position + steps * target.PhysicsData.VelocityDirection;
            // The look-at point lies on the plane z = 0, on the line from the barrel through the aim.
            return ShootAt(barrel + (aim - barrel) * (barrel.Z / (barrel.Z - aim.Z)));
        }

        public Object ShootAt(Vector3 lookAt)
        {
            Functions.Graphics.CameraData.LookAtPosition = lookAt;
            Object bullet = Functions.BulletList[Functions.BulletIndex];
            Functions.SpawnBullet();
            while (bullet.IsActive && Functions.State == GameState.GAME)
                Step();
            return bullet;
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
