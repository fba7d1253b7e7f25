/*
 * Checks the logic rounds outside the game loop. Each round is built on fresh targets, with the
 * game's model dictionary and sounds taken from a GameRun. Init starts it, and Update is called
 * once per GameRun.StepTime. Hits are fed in by calling HandleCollision with a fresh active
 * bullet, and the shared Statistics object then shows what the round recorded. The expected order
 * is Init, then Updates and collisions, ResetFail after a wrong hit, and Shutdown last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Shooting_Range.Tests
{
    /// <summary>
    /// The logic rounds' rules, each round built on its own targets with the game's models and
    /// sound, and driven a frame at a time.
    /// </summary>
    public class LogicEventTests
    {
        /// <summary>
        /// One frame's time; every step count in these tests is a number of these.
        /// </summary>
        static readonly TimeSpan Step = GameRun.StepTime;

        /// <summary>
        /// Fresh targets with no model; the tests read ModelData only after Init has given the
        /// round a chance to set it.
        /// </summary>
        static List<Object> Targets(int count)
        {
            List<Object> targets = new List<Object>();
            for (int i = 0; i < count; i++)
                targets.Add(new Object(null, ObjectType.TARGET));
            return targets;
        }

        /// <summary>
        /// The bullet starts active so the tests can see a wrong hit turn it off.
        /// </summary>
        static Object Bullet()
        {
            Object bullet = new Object(null, ObjectType.BULLET);
            bullet.IsActive = true;
            return bullet;
        }

        /// <summary>
        /// One round of each kind: the three match rounds, the two ordered rounds, the grid round,
        /// and last the switching round on the given disks.
        /// </summary>
        static IEvent[] Rounds(GameFunctions f, Statistics stats, Text text, Text timer, List<Object> swapping)
        {
            Dictionary<string, Model> models = f.ModelDictionary;
            return new IEvent[] {
                new RandomColorEvent(Targets(1)[0], Targets(1)[0], models, text, timer, f.Sounds, stats),
                new RandomNumberEvent(Targets(1)[0], Targets(1)[0], models, text, timer, f.Sounds, stats),
                new RandomLetterEvent(Targets(1)[0], Targets(1)[0], models, text, timer, f.Sounds, stats),
                new OrderedNumbersEvent(Targets(5), models, text, timer, f.Sounds, stats),
                new OrderedLettersEvent(Targets(5), models, text, timer, f.Sounds, stats),
                new GridTargetEvent(Targets(21), models, Targets(1)[0], text, timer, f.Sounds, stats),
                new SwitchingEvent(swapping, models, text, timer, f.Sounds, stats) };
        }

        /// <summary>
        /// Advances a round by the given number of frames with no shots fired. For example,
        /// Run(round, 181) takes a freshly started round past the frames after which the tests find
        /// its targets showing.
        /// </summary>
        static void Run(IEvent round, int steps)
        {
            for (int i = 0; i < steps; i++)
                round.Update(Step);
        }

        /// <summary>
        /// Every round is left untouched. Each must fail on timeout, turn inactive, keep counting
        /// down to about two seconds past zero, record no hits, and hide both texts on Shutdown.
        /// </summary>
        [Fact]
        public void EveryRoundFailsWhenTimeRunsOutAndEndsTwoSecondsLater()
        {
            using (GameRun run = new GameRun())
            {
                Statistics stats = new Statistics();
                Text text = new Text("", null);
                Text timer = new Text("", null);
                // Three disks for the switching round, kept here so the loop can update them each
                // frame.
                List<Object> swapping = Targets(3);
                IEvent[] rounds = Rounds(run.Functions, stats, text, timer, swapping);

                foreach (IEvent round in rounds)
                {
                    round.Init(0);
                    // The 2000-frame cap turns a round that never ends into a failed assertion
                    // instead of a hung test.
                    for (int i = 0; !round.End() && i < 2000; i++)
                    {
                        // The game moves the swapping disks.
                        swapping.ForEach(o => o.Update());
                        round.Update(Step);
                        // With 7.5 s left the timer text reads 7:500; once the round has failed it
                        // stays at 0:000.
                        TimeSpan t = round.Timer;
                        // Seconds, then the milliseconds in three digits.
                        Assert.Equal(round.Fail() ? "0:000" : t.Seconds + ":" + t.Milliseconds.ToString("000"), timer.TextString);
                    }
                    Assert.True(round.End() && round.Fail());
                    Assert.False(round.IsActive);
                    // End waits until the timer is two seconds below zero; the lower bound lets
                    // the last update overshoot by up to two frames.
                    Assert.InRange(round.Timer, new TimeSpan(0, 0, -2) - Step - Step, new TimeSpan(0, 0, -2));
                    // No bullet is ever fed in, so neither hit count may move.
                    Assert.Equal(0, stats.TargetsHit + stats.FailedTargetsHit);
                    round.Shutdown();
                    Assert.False(timer.IsActive || text.IsActive);
                }
            }
        }

        /// <summary>
        /// Init's round number sets the limit: 8 s less 50 ms per round, never below 6 s. Round 10
        /// gives 8 − 0.5 = 7.5 s; round 41 would give 5.95 s and is held at 6 s.
        /// </summary>
        [Fact]
        public void TheTimeLimitShrinks50MillisecondsARoundDownToSixSeconds()
        {
            using (GameRun run = new GameRun())
            {
                Text text = new Text("", null);
                // One Text serves as both message and timer, since only Timer is checked here.
                IEvent[] rounds = Rounds(run.Functions, new Statistics(), text, text, Targets(3));

                // The range takes the first six rounds; the switching round is checked on its own
                // below.
                foreach (IEvent round in rounds[..6])
                {
                    round.Init(0);
                    Assert.Equal(new TimeSpan(0, 0, 8), round.Timer);
                    round.Init(10);
                    Assert.Equal(new TimeSpan(0, 0, 0, 7, 500), round.Timer);
                    round.Init(41);
                    Assert.Equal(new TimeSpan(0, 0, 6), round.Timer);
                }
                // The switching round keeps eight seconds whatever the round number.
                rounds[6].Init(10);
                Assert.Equal(new TimeSpan(0, 0, 8), rounds[6].Timer);
            }
        }

        /// <summary>
        /// A wrong model sets Fail and counts one incorrect hit but leaves the round and target up.
        /// The goal model then wins and records the remaining time. The round ends about two
        /// seconds later without failing.
        /// </summary>
        [Fact]
        public void MatchRoundsFailForAMomentOnAnotherModelAndPassOnTheGoal()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                Dictionary<string, Model> models = f.ModelDictionary;
                Text text = new Text("", null);
                foreach (Type kind in new[] { typeof(RandomColorEvent), typeof(RandomNumberEvent), typeof(RandomLetterEvent) })
                {
                    Statistics stats = new Statistics();
                    Object target = new Object(null, ObjectType.TARGET), goal = new Object(null, ObjectType.TARGET);
                    // The three match rounds share one constructor shape, so reflection builds
                    // each from the same arguments: the shown target first, then the goal.
                    IEvent round = (IEvent)Activator.CreateInstance(kind, target, goal, models, text, text, f.Sounds, stats);
                    round.Init(0);
                    Run(round, 181);
                    Assert.True(target.IsActive && goal.IsActive);

                    // Forces a mismatch whatever goal was drawn: red when the goal is white, white
                    // otherwise.
                    target.ModelData = goal.ModelData == models["WhiteDisk"] ? models["RedDisk"] : models["WhiteDisk"];
                    Object bullet = Bullet();
                    round.HandleCollision(bullet, target);
                    Assert.True(round.Fail() && round.IsActive && target.IsActive);
                    Assert.False(bullet.IsActive);
                    Assert.Equal(1, stats.FailedTargetsHit);
                    // Fail stays set until ResetFail, so the winning hit below starts from a
                    // cleared state.
                    round.ResetFail();
                    Assert.False(round.Fail());

                    target.ModelData = goal.ModelData;
                    round.HandleCollision(Bullet(), target);
                    Assert.Equal(1, stats.TargetsHit);
                    // Leftover time is the timer's value at the winning hit.
                    Assert.Equal(round.Timer, stats.LeftoverTime);
                    Assert.False(round.IsActive || target.IsActive || goal.IsActive);
                    // 119 frames are not enough and 121 are, so the round ends about 120 frames
                    // after the win.
                    Run(round, 119);
                    Assert.False(round.End());
                    Run(round, 2);
                    Assert.True(round.End());
                    Assert.False(round.Fail());
                }
            }
        }

        /// <summary>
        /// Disks must be hit in list order, so hitting disks[1] before disks[0] is out of order.
        /// </summary>
        [Fact]
        public void OrderedRoundsFailForAMomentOutOfOrderAndPassInOrder()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                Text text = new Text("", null);
                foreach (Type kind in new[] { typeof(OrderedNumbersEvent), typeof(OrderedLettersEvent) })
                {
                    Statistics stats = new Statistics();
                    List<Object> disks = Targets(5);
                    IEvent round = (IEvent)Activator.CreateInstance(kind, disks, f.ModelDictionary, text, text, f.Sounds, stats);
                    round.Init(0);
                    Run(round, 181);
                    Assert.All(disks, d => Assert.True(d.IsActive));

                    round.HandleCollision(Bullet(), disks[1]);
                    Assert.True(round.Fail() && disks[1].IsActive);
                    round.ResetFail();
                    foreach (Object disk in disks)
                    {
                        // Leftover time is written only when the last disk falls.
                        Assert.Equal(TimeSpan.Zero, stats.LeftoverTime);
                        round.HandleCollision(Bullet(), disk);
                        Assert.False(disk.IsActive || round.Fail());
                    }
                    Assert.Equal(5, stats.TargetsHit);
                    // The one out-of-order hit stays counted after the round is passed.
                    Assert.Equal(1, stats.FailedTargetsHit);
                    Assert.Equal(round.Timer, stats.LeftoverTime);
                    Assert.False(round.IsActive);
                }
            }
        }

        /// <summary>
        /// Init's round number sets how many of the 21 targets wear the goal's model: 4 at round
        /// 10, 6 at round 40, 3 at round 0. The same round object is re-initialised each time.
        /// </summary>
        [Fact]
        public void GridRoundsShowMoreCopiesOfTheGoalInLaterRoundsAndPassWhenAllAreHit()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                Statistics stats = new Statistics();
                Text text = new Text("", null);
                List<Object> grid = Targets(21);
                Object goal = new Object(null, ObjectType.TARGET);
                IEvent round = new GridTargetEvent(grid, f.ModelDictionary, goal, text, text, f.Sounds, stats);
                foreach (int[] copies in new[] { new[] { 10, 4 }, new[] { 40, 6 }, new[] { 0, 3 } })
                {
                    round.Init(copies[0]);
                    Assert.Equal(copies[1], grid.FindAll(t => t.ModelData == goal.ModelData).Count);
                }

                Run(round, 181);
                foreach (Object copy in grid.FindAll(t => t.ModelData == goal.ModelData))
                    round.HandleCollision(Bullet(), copy);
                // Still active after the last copy is hit, because the win is only noticed on the
                // next Update.
                Assert.True(round.IsActive);
                Run(round, 1);
                Assert.False(round.IsActive || round.Fail());
                Assert.Equal(3, stats.TargetsHit);
                Assert.Equal(round.Timer, stats.LeftoverTime);

                // A wrong target hit after the round is won does not fail it.
                round.HandleCollision(Bullet(), grid.Find(t => t.ModelData != goal.ModelData));
                Assert.False(round.Fail());
                Assert.Equal(0, stats.FailedTargetsHit);
            }
        }

        /// <summary>
        /// Quitting a logic game at once still reaches the stats page with every figure at zero,
        /// including 0% for both accuracies.
        /// </summary>
        [Fact]
        public void ALogicGameWithoutHitsScoresNothing()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                f.OnClickLogic();
                run.Press(Keys.Escape);
                Assert.Equal(GameState.STATS, f.State);
                Assert.StartsWith("Score: 0\nRounds Passed: 0\n", f.StatsText.TextString);
                Assert.Contains("Shot Accuracy: 0%", f.StatsText.TextString);
                Assert.EndsWith("Logic Accuracy: 0%", f.StatsText.TextString);
            }
        }
    }
}
