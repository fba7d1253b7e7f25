/*
 * Checks aiming, firing and hit detection, both in a running game and directly on Physics and
 * Object. The pointer's offset from the screen centre turns the camera, and the cursor is pulled
 * back to the centre. A click spawns a bullet and a ray toward the look-at point. The ray tests
 * fix a circle on the z = 0 plane and send rays of length 100 at it.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace Shooting_Range.Tests
{
    public class ShootingTests
    {
        [Fact]
        public void MouseTurnsTheCameraAndAClickFiresFromTheBarrel()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                run.Click(f.TargetButton);
                Assert.Equal(GameState.GAME, f.State);
                Vector3 lookAt = f.Graphics.CameraData.LookAtPosition;

                run.Hover(700, 50);
                // The pointer at (700, 50) is 300 right of and 250 above the centre (400, 300),
                // and the look-at point moves by exactly that.
                Assert.Equal(lookAt + new Vector3(300, 250, 0), f.Graphics.CameraData.LookAtPosition);
                Assert.Equal(400, f.CursorSprite.PositionX);
                Assert.Equal(300, f.CursorSprite.PositionY);

                run.Click(700, 50);
                Object bullet = f.BulletList[0];
                BulletRay ray = f.BulletRayList[0];
                Assert.Equal(1, f.GameStats.ShotsFired);
                // The next shot will use the next slot of the bullet list.
                Assert.Equal(1, f.BulletIndex);
                Assert.True(ray.IsActive);
                Assert.Equal(f.Graphics.CameraData.LookAtPosition, ray.LinePoints[1]);
                Vector3 path = ray.LinePoints[1] - ray.LinePoints[0];
                path.Normalize();
                Vector3 velocity = bullet.PhysicsData.VelocityDirection;
                Assert.Equal(100, velocity.Length(), 3);
                // The bullet's speed is 100 along the ray; a dot product above 99.99 with the unit
                // path means it flies almost exactly along it.
                Assert.True(Vector3.Dot(path, velocity) > 99.99f);

                // With nothing to hit, the bullet is gone within 8 frames and counted as a miss,
                // and its ray starts to fade.
                run.Step(8);
                Assert.False(bullet.IsActive);
                Assert.Equal(1, f.GameStats.TargetsMissed);
                Assert.True(ray.Alpha < 1.0f);

                // A failed logic round's fail timer blocks shooting.
                f.FailTimer = new TimeSpan(0, 0, 1);
                run.Click(700, 50);
                Assert.Equal(1, f.GameStats.ShotsFired);
            }
        }

        [Fact]
        public void ABulletReachingAnActiveTargetHitsIt()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                f.OnClickTarget();
                while (run.Targets.Count == 0)
                    run.Step();
                Object target = run.Targets[0];

                Object bullet = run.Shoot(target);

                Assert.False(target.IsActive);
                // A hit stops the bullet before z = -100, the depth the target-mode test uses to
                // tell misses from hits.
                Assert.True(bullet.PositionZ > -100);
                Assert.Equal(1, f.GameStats.TargetsHit);
                Assert.Equal(0, f.GameStats.TargetsMissed);
            }
        }

        [Fact]
        public void RayCollisionCountsOnlyWithinOneStepAndInsideTheCircle()
        {
            Physics physics = new Physics();
            physics.AddCollisionData(new CirclePlane(new Plane(Vector3.Zero, Vector3.UnitX, Vector3.UnitY),
                new Circle(new Vector2(10, 0), 15)));

            // The ray reaches z = 0 at 0.6 of its length, at (12, 5). That point is about 5.4 from
            // the centre (10, 0), inside radius 15.
            Vector3? hit = physics.CheckRayCollision(new Ray(new Vector3(12, 5, 60), new Vector3(0, 0, -100)));
            Assert.Equal(12, hit.Value.X, 3);
            Assert.Equal(5, hit.Value.Y, 3);
            Assert.Equal(0, hit.Value.Z, 3);
            // Two steps away, outside the circle, and pointing away from the plane.
            Assert.Null(physics.CheckRayCollision(new Ray(new Vector3(12, 5, 160), new Vector3(0, 0, -100))));
            // (30, 0) lies 20 from the centre, outside radius 15.
            Assert.Null(physics.CheckRayCollision(new Ray(new Vector3(30, 0, 60), new Vector3(0, 0, -100))));
            Assert.Null(physics.CheckRayCollision(new Ray(new Vector3(12, 5, 60), new Vector3(0, 0, 100))));
        }

        [Fact]
        public void MoveCarriesTheCollisionCirclesAndClonesKeepTheirOwn()
        {
            Object target = new Object(null, ObjectType.TARGET);
            target.AddCollisionData(new CirclePlane(new Plane(Vector3.Zero, Vector3.UnitX, Vector3.UnitY),
                new Circle(Vector2.Zero, 15)));
            Object clone = target.CloneObject();

            target.Move(new Vector3(35, -20, 7));

            Assert.Equal(new Vector3(35, -20, 7), target.Position);
            // Move shifts the circle's centre by the X and Y of the offset.
            Assert.Equal(new Vector2(35, -20), target.PhysicsData.CollisionData[0].circle.Center);
            // The clone's circle did not move, so the clone holds collision data of its own.
            Assert.Equal(Vector2.Zero, clone.PhysicsData.CollisionData[0].circle.Center);
            Assert.NotNull(target.PhysicsData.CheckRayCollision(new Ray(new Vector3(40, -20, 50), new Vector3(0, 0, -100))));
        }
    }
}
