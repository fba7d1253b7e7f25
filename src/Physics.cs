/*
 * Stores an object's velocity, its per-step gravity and a list of circle-plane collision shapes,
 * and tests rays against those shapes. CheckRayCollision meets the ray with each plane and keeps
 * only hits within one step along the ray's direction. It then tests the hit point's X and Y
 * against that entry's circle. Clone rebuilds every circle-plane, so Object.Move can shift a
 * copy's circles without touching the original's.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class Physics : ICloneable
    {
        private Vector3 m_VelocityDirection;
        private float m_Gravity;

        /// <summary>
        /// Entries are appended and then checked in that order, and duplicates are kept.
        /// </summary>
        private List<CirclePlane> m_CollisionData;

        #region Constructors
        public Physics()
        {
            m_VelocityDirection = Vector3.Zero;
            m_Gravity = 0.0f;
            m_CollisionData = new List<CirclePlane>();
        }

        public Physics(Vector3 velocityDirection)
        {
            m_VelocityDirection = velocityDirection;
            m_Gravity = 0.0f;
            m_CollisionData = new List<CirclePlane>();
        }

        public Physics(Vector3 velocityDirection, float gravity)
        {
            m_VelocityDirection = velocityDirection;
            m_Gravity = gravity;
            m_CollisionData = new List<CirclePlane>();
        }
        #endregion

        #region Methods
        public object Clone()
        {
            // The new record starts with an empty list, and each entry is added as a new Plane and
            // a new Circle. If the Circle instances were shared, moving one object would drag the
            // other's collision circles with it.
            Physics clone = new Physics(m_VelocityDirection, m_Gravity);
            for (int i = 0; i < m_CollisionData.Count; ++i)
            {
                clone.AddCollisionData(new CirclePlane(
                    new Plane(m_CollisionData[i].plane.Normal, m_CollisionData[i].plane.D),
                    new Circle(m_CollisionData[i].circle.Center, m_CollisionData[i].circle.Radius)));
            }
            return clone;
        }

        public Physics ClonePhysics()
        {
            return (Physics)Clone();
        }

        public Vector3 VelocityDirection
        {
            get { return m_VelocityDirection; }
            set { m_VelocityDirection = value; }
        }

        public float VelocityDirectionX
        {
            get { return m_VelocityDirection.X; }
            set { m_VelocityDirection.X = value; }
        }

        public float VelocityDirectionY
        {
            get { return m_VelocityDirection.Y; }
            set { m_VelocityDirection.Y = value; }
        }

        public float VelocityDirectionZ
        {
            get { return m_VelocityDirection.Z; }
            set { m_VelocityDirection.Z = value; }
        }

        public float Gravity
        {
            get { return m_Gravity; }
            set { m_Gravity = value; }
        }
            
        /// <summary>
        /// The setter takes the caller's list as it is, so later edits to that list show up here.
        /// </summary>
        public List<CirclePlane> CollisionData
        {
            get { return m_CollisionData; }
            set { m_CollisionData = value; }
        }

        public void AddCollisionData(CirclePlane circlePlane)
        {
            m_CollisionData.Add(circlePlane);
        }

        /// <summary>
        /// Checks the ray collision against the objects Collision data
        /// </summary>
        /// <param name="ray"></param>
        /// <returns>If collision found, returns a Vector3, otherwise returns null</returns>
        public Vector3? CheckRayCollision(Ray ray)
        {
            for (int i = 0; i < m_CollisionData.Count; ++i )
            {
                CirclePlane circlePlane = m_CollisionData[i];
                float? distance = ray.Intersects(circlePlane.plane);
                if (distance.HasValue)
                {
                    // Ray.Intersects gives a parameter along Direction, so a value of at most 1
                    // keeps only hits on the segment from Position to Position plus Direction.
                    // With Direction (0,0,-5), a plane 3 units ahead gives 0.6 and counts, while
                    // one 8 units ahead gives 1.6 and does not.
                    if (distance.Value <= 1.0f)
                    {
                        Vector3 collisionPoint = ray.Position + ray.Direction * distance.Value;

                        if (circlePlane.circle.PointCollision(new Vector2(collisionPoint.X, collisionPoint.Y)))
                        {
                            // The first match in list order is returned, not the nearest one.
                            return collisionPoint;
                        }
                    }
                }
            }
            return null;
        }
        #endregion

    }
}
