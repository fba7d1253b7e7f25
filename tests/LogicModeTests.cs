/*
 * Plays each logic round through the whole game with GameRun, aiming real shots rather than
 * calling the round directly. A test replaces the round OnClickLogic started with one from
 * LogicEventList and waits out the 181-frame opening. It then makes one wrong shot, sits through
 * the one-second fail timer, hits the right targets and checks that play moves to the next round.
 * FailTimer, GameStats, Round and CurrentEvent are the shared state read after each step.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Shooting_Range.Tests
{
    public class LogicModeTests
    {
        static readonly TimeSpan Step = GameRun.StepTime;

        /// <summary>
        /// Starts a logic game whose round is the given one of the four that the game draws from,
        /// the way the game starts each round, and steps to the end of its instructions.
        /// </summary>
        static GameFunctions StartRound(GameRun run, int kind)
        {
            GameFunctions f = run.Functions;
            f.OnClickLogic();
            f.CurrentEvent.Shutdown();
            f.CurrentEvent = f.LogicEventList[kind];
            f.CurrentEvent.Init(f.Round);
            run.Step(181);
            return f;
        }

        /// <summary>
        /// A shot at a target that is not the next, then the fail timer's second, during which a
        /// click fires nothing, until play goes on.
        /// </summary>
        static void MissAndWaitOutTheFail(GameRun run, Object wrong)
        {
            GameFunctions f = run.Functions;
            int failed = f.GameStats.FailedTargetsHit;
            // A wrong target counts one incorrect hit and sets a one-second fail timer.
            run.Shoot(wrong);
            Assert.Equal(failed + 1, f.GameStats.FailedTargetsHit);
            Assert.True(f.CurrentEvent.Fail() && f.CurrentEvent.IsActive);
            Assert.Equal(new TimeSpan(0, 0, 1), f.FailTimer);
            int shots = f.GameStats.ShotsFired;
            // A click at the screen centre during the fail timer must fire nothing.
            run.Click(400, 300);
            Assert.Equal(shots, f.GameStats.ShotsFired);
            // TimeSpan.MinValue marks the fail timer as idle; until then the round stays failed.
            while (f.FailTimer != TimeSpan.MinValue)
                run.Step();
            Assert.False(f.CurrentEvent.Fail());
            Assert.True(f.CurrentEvent.IsActive);
        }

        /// <summary>
        /// A passed round ends two seconds on and the game goes on to the next.
        /// </summary>
        static void PassesToTheNextRound(GameRun run)
        {
            GameFunctions f = run.Functions;
            Assert.False(f.CurrentEvent.IsActive || f.CurrentEvent.Fail());
            // 125 frames cover the two seconds to the round's end plus a few frames to start the
            // next round.
            run.Step(125);
            Assert.Equal(1, f.Round);
            Assert.Equal(1, f.GameStats.RoundsPassed);
        }

        /// <summary>
        /// The leftover time of the one passed round decides the score. The following round is left
        /// alone until it times out, which ends the game.
        /// </summary>
        [Fact]
        public void AMatchRoundPassesOnTheGoalAndTheGameEndsWhenARoundTimesOut()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                run.Click(f.LogicButton);
                Assert.Equal(GameType.LOGIC, f.GameMode);
                // The first model shown must not be the goal, so that a wrong shot leaves it time.
                do
                {
                    f.CurrentEvent.Shutdown();
                    f.CurrentEvent = f.LogicEventList[0];
                    f.CurrentEvent.Init(f.Round);
                    run.Step(181);
                } while (run.Targets[0].ModelData == run.Goal.ModelData);
                Object disk = run.Targets[0];
                Object goal = run.Goal;
                Assert.Single(run.Targets);

                MissAndWaitOutTheFail(run, disk);
                // The shown disk changes model over time; this waits until it wears the goal's.
                while (disk.ModelData != goal.ModelData)
                    run.Step();
                run.Shoot(disk);
                Assert.Equal(1, f.GameStats.TargetsHit);
                Assert.False(disk.IsActive || goal.IsActive);
                TimeSpan left = f.GameStats.LeftoverTime;
                // The stats keep the timer as of the hit, and the round's timer has counted down
                // one more frame since.
                Assert.Equal(f.CurrentEvent.Timer + Step, left);
                PassesToTheNextRound(run);
                while (f.State == GameState.GAME)
                    run.Step();

                Assert.Equal(GameState.STATS, f.State);
                // The stats text is written before the ending frame's time is added.
                TimeSpan total = f.GameStats.TotalTime - Step;
                Assert.True(total > new TimeSpan(0, 0, 10));
                // Score is whole seconds left times 500, so 6.4 s left gives 6 × 500 = 3000. Two
                // shots were fired, the wrong one and the right one, because the click during the
                // fail timer fired nothing. One correct out of two hits gives 50%.
                Assert.Equal("Score: " + (int)left.TotalSeconds * 500 + "\n"
                    + "Rounds Passed: 1\n"
                    + "Total Time: 0:" + total.Seconds.ToString("00") + ":" + total.Milliseconds.ToString("000") + "\n"
                    + "Extra Time: 0:" + left.Seconds.ToString("00") + ":" + left.Milliseconds.ToString("000") + "\n"
                    + "Shots Fired: 2\nShots Missed: 0\nShot Accuracy: 100%\n"
                    + "Correct Targets Hit: 1\nIncorrect Targets Hit: 1\nLogic Accuracy: 50%", f.StatsText.TextString);
            }
        }

        [Fact]
        public void AnOrderedRoundPassesWhenTheDisksAreHitInOrder()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = StartRound(run, 1);
                List<Object> disks = run.Targets;
                Assert.Equal(5, disks.Count);
                // Ordered rounds show either numbers or letters; the presence of OneDisk tells
                // which, and the names give the order to shoot in.
                string[] names = disks.Exists(d => d.ModelData == f.ModelDictionary["OneDisk"])
                    ? new[] { "OneDisk", "TwoDisk", "ThreeDisk", "FourDisk", "FiveDisk" }
                    : new[] { "ADisk", "BDisk", "CDisk", "DDisk", "EDisk" };
                // Spread apart, so that no disk stands in front of another.
                for (int i = 0; i < 5; i++)
                    disks[i].Move(new Vector3(-80 + 40 * i, 0, disks[i].PositionZ) - disks[i].Position);
                // Maps each name to its disk, so inOrder[0] is the one to hit first.
                Object[] inOrder = Array.ConvertAll(names, n => disks.Find(d => d.ModelData == f.ModelDictionary[n]));

                MissAndWaitOutTheFail(run, inOrder[1]);
                foreach (Object disk in inOrder)
                {
                    // Leftover time stays zero until the fifth disk passes the round.
                    Assert.Equal(TimeSpan.Zero, f.GameStats.LeftoverTime);
                    run.Shoot(disk);
                    Assert.False(disk.IsActive);
                }

                Assert.Equal(5, f.GameStats.TargetsHit);
                Assert.True(f.GameStats.LeftoverTime > TimeSpan.Zero);
                PassesToTheNextRound(run);
            }
        }

        [Fact]
        public void AGridRoundPassesWhenEveryCopyOfTheGoalIsHit()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = StartRound(run, 2);
                Model goal = run.Goal.ModelData;
                List<Object> grid = run.Targets;
                Assert.Equal(21, grid.Count);
                List<Object> copies = grid.FindAll(t => t.ModelData == goal);
                // At round 0, three of the 21 targets carry the goal's model.
                Assert.Equal(3, copies.Count);

                MissAndWaitOutTheFail(run, grid.Find(t => t.ModelData != goal));
                foreach (Object copy in copies)
                    run.Shoot(copy);

                Assert.Equal(3, f.GameStats.TargetsHit);
                PassesToTheNextRound(run);
            }
        }

        [Fact]
        public void ASwitchingRoundPassesOnTheDiskThatHeldTheDifferentModel()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = StartRound(run, 3);
                List<Object> disks = run.Targets;
                Assert.Equal(3, disks.Count);
                // The odd disk is the one whose model no other disk shares.
                Object odd = disks.Find(d => disks.FindAll(o => o.ModelData == d.ModelData).Count == 1);
                Model oddModel = odd.ModelData;

                // Turned white, they swap places while the timer stands; shots meet nothing.
                run.Step(120);
                Assert.All(disks, d => Assert.Same(f.ModelDictionary["WhiteDisk"], d.ModelData));
                // The timer value held while the disks swap; it must not change until they settle.
                TimeSpan timer = f.CurrentEvent.Timer;
                List<Vector3> places = disks.ConvertAll(d => d.Position);
                // Aims by pointing the camera at the odd disk, since SpawnBullet fires toward the
                // look-at point. Nothing may be hit while the disks move.
                f.Graphics.CameraData.LookAtPosition = odd.Position;
                f.SpawnBullet();
                run.Step(10);
                Assert.Equal(timer, f.CurrentEvent.Timer);
                Assert.Equal(0, f.GameStats.FailedTargetsHit + f.GameStats.TargetsHit);
                while (f.CurrentEvent.Timer == timer)
                    run.Step();
                // Three swaps never leave every disk where it was.
                Assert.NotEqual(places, disks.ConvertAll(d => d.Position));

                MissAndWaitOutTheFail(run, disks.Find(d => d != odd));
                run.Shoot(odd);
                // Hitting the odd disk shows its model again.
                Assert.Same(oddModel, odd.ModelData);
                Assert.Equal(1, f.GameStats.TargetsHit);
                PassesToTheNextRound(run);
            }
        }
    }
}
