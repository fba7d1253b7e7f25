/*
 * Holds a drawn line's points with a fade value and an active flag. Each Update call lowers the
 * fade by 0.05 and switches the ray off once it drops below zero, so a ray starting at 1.0
 * deactivates after roughly 21 calls.
 */
using Microsoft.Xna.Framework;

namespace Shooting_Range
{
    class BulletRay
    {
        Vector3[] m_LinePoints;
        private float m_Alpha;
        private bool m_IsActive;

        /// <summary>
        /// Starts fully opaque but inactive, so a caller must set IsActive for the ray to show.
        /// </summary>
        public BulletRay(Vector3[] linePoints)
        {
            m_LinePoints = linePoints;
            m_Alpha = 1.0f;
            m_IsActive = false;
        }

        public BulletRay(Vector3[] linePoints, float alpha, bool isActive)
        {
            m_LinePoints = linePoints;
            m_Alpha = alpha;
            m_IsActive = isActive;
        }

        public void Update()
        {
            m_Alpha -= 0.05f;
            if (m_Alpha < 0.0f)
            {
                m_IsActive = false;
            }
        }

        public Vector3[] LinePoints
        {
            get
            {
                return m_LinePoints;
            }
            set
            {
                m_LinePoints = value;
            }
        }

        public float Alpha
        {
            get
            {
                return m_Alpha;
            }
            set
            {
                m_Alpha = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return m_IsActive;
            }
            set
            {
                m_IsActive = value;
            }
        }

    }
}
