/*
 * A 2D circle with a point-in-circle test, used as a collision shape.
 */
using System;
using Microsoft.Xna.Framework;

namespace Shooting_Range
{
    class Circle
    {
        public Vector2 Center;
        public float Radius;

        public Circle()
        {
            Center = Vector2.Zero;
            Radius = 0.0f;
        }

        public Circle(Vector2 center, float radius)
        {
            Center = center;
            Radius = radius;
        }
        /// <summary>
        /// Returns true if point is inside circle. False otherwise.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool PointCollision(Vector2 point)
        {
            // Only points strictly inside count. With Center (0,0) and Radius 5, the point (3,4)
            // is exactly 5 away and returns false, and a zero radius never matches.
            float dist = (float)Math.Sqrt((point.X - Center.X) * (point.X - Center.X) + (point.Y - Center.Y) * (point.Y - Center.Y));
            if (dist < Radius)
            {
                return true;
            }
            return false;
        }

    }
}
