/*
 * Pairs a plane with a circle, so a ray is first met against the plane and the hit point is then
 * tested against the circle in X and Y.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class CirclePlane
    {
        private Plane m_Plane;
        private Circle m_Circle;

        #region Constructors
        /// <summary>
        /// The default parts are a zero plane and a zero-radius circle, and such a circle never
        /// reports a point hit.
        /// </summary>
        public CirclePlane()
        {
            m_Plane = new Plane();
            m_Circle = new Circle();
        }

        public CirclePlane(Plane plane, Circle circle)
        {
            m_Plane = plane;
            m_Circle = circle;
        }
        #endregion

        #region Properties
        public Plane plane
        {
            get { return m_Plane; }
            set { m_Plane = value; }
        }
        public Circle circle
        {
            get { return m_Circle; }
            set { m_Circle = value; }
        }
        #endregion
    }
}
