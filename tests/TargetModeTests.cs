/*
 * Plays a full target game through GameRun and checks its stats page. It then runs each target
 * event alone to check release timing and the count of targets left standing. One Statistics
 * object is shared by the five events, so its totals add up across them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace Shooting_Range.Tests
{
    public class TargetModeTests
    {
        [Fact]
        public void TenRoundsEndOnTheStatsPageWithTheFiguresOfThatGame()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                run.Click(f.TargetButton);
                List<IEvent> rounds = new List<IEvent>();
                int shots = 0, hits = 0, misses = 0;
                // The 3000-frame cap stops the test if the game never reaches the stats page.
                for (int frame = 0; f.State == GameState.GAME && frame < 3000; frame++)
                {
                    // Records each new round's event as Round advances.
                    if (rounds.Count == f.Round)
                        rounds.Add(f.CurrentEvent);
                    // Shoots only on every 20th frame and only when targets are up; other frames
                    // just step.
                    if (frame % 20 != 0 || run.Targets.Count == 0)
                    {
                        run.Step();
                        continue;
                    }
                    // Every third shot goes wide on purpose.
                    Object bullet = shots++ % 3 == 2 ? run.ShootAt(new Vector3(400, 400, 0)) : run.Shoot(run.Targets[0]);
                    // A bullet still flying counts as neither hit nor miss. One gone past z = -100
                    // missed, and any other hit.
                    if (!bullet.IsActive)
                    {
                        if (bullet.PositionZ < -100) misses++; else hits++;
                    }
                }

                Assert.Equal(GameState.STATS, f.State);
                Assert.Equal(10, rounds.Count);
                Assert.All(rounds, e => Assert.Contains(e, f.TargetEventList));
                Assert.True(hits > 0 && misses > 0);
                float accuracy = hits / (float)shots;
                // Score is hits × 1000 × accuracy, cut to an integer, so 12 hits from 18 shots
                // gives 8000. Ten rounds of five targets make 50 spawned.
                Assert.Equal("Score: " + (int)(hits * 1000 * accuracy) + "\n"
                    + "Shots Fired: " + shots + "\n"
                    + "Shots Missed: " + misses + "\n"
                    + "Targets Spawned: 50\n"
                    + "Targets Hit: " + hits + "\n"
                    + "Targets Missed: " + (50 - hits) + "\n"
                    + "Accuracy: " + (accuracy * 100) + "%", f.StatsText.TextString);
            }
        }

        [Fact]
        public void TargetEventsReleaseATargetEachHalfSecondAndEndAfterFourSeconds()
        {
            Statistics stats = new Statistics();
            List<Object> targets = new List<Object>();
            for (int i = 0; i < 5; i++)
                targets.Add(new Object(null, ObjectType.TARGET));
            IEvent[] events = { new TargetsJumpUpEvent(targets, null, stats), new TargetsFallDownEvent(targets, null, stats),
                new TargetsSideToSideEvent(targets, null, stats), new TargetsFallRandomEvent(targets, null, stats),
                new TargetsArcEvent(targets, null, stats) };

            foreach (IEvent e in events)
            {
                e.Init(0);
                Assert.All(targets, t => Assert.False(t.IsActive));
                List<int> releases = new List<int>();
                int step = 0;
                while (!e.End())
                {
                    int active = targets.FindAll(t => t.IsActive).Count;
                    e.Update(GameRun.StepTime);
                    step++;
                    if (targets.FindAll(t => t.IsActive).Count > active)
                        releases.Add(step);
                }
                // A target is released on frames 1, 31, 61, 91 and 121, thirty frames apart, and
                // the event ends on frame 241.
                Assert.Equal(new[] { 1, 31, 61, 91, 121 }, releases);
                Assert.Equal(241, step);
                Assert.False(e.Fail() || e.IsActive);

                // The round's targets still up when it shuts down count as not hit.
                int notHit = stats.TargetsNotHit;
                // One target is taken down by hand, so Shutdown finds four still up.
                targets[0].IsActive = false;
                e.Shutdown();
                Assert.Equal(notHit + 4, stats.TargetsNotHit);
                Assert.All(targets, t => Assert.False(t.IsActive));
            }
            // Five events of five targets each.
            Assert.Equal(25, stats.TotalTargets);
        }
    }
}
