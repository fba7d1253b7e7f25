using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Shooting_Range;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shooting_Range.Tests
{
    /// <summary>
    /// Starts the real Game1 (window under Xvfb, content loaded) and hands out the GameFunctions it
    /// holds. Frames after the first are driven through GameFunctions.Update with a fixed step.
    /// </summary>
    sealed class GameRun : IDisposable
    {
        public static readonly TimeSpan Frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        public readonly Game1 Game;
        public readonly GameFunctions Functions;

        public GameRun()
        {
            Game = new Game1();
            Functions = (GameFunctions)typeof(Game1)
                .GetField("gameFunctions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            Game.RunOneFrame();
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Functions.Update(Frame);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
