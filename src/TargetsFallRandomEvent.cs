/*
 * Runs a four-second round in which targets drop from above one at a time. Init adds all of them
 * to the total count, parks them inactive at random X positions along the top, and resets each
 * one's fall value. Update releases one more target every half second and sets each active
 * target's downward speed. Shutdown counts any target still active as not hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Shooting_Range
{
    class TargetsFallRandomEvent : IEvent
    {
        private TimeSpan m_Timer;
        private TimeSpan m_PreviousTime;
        private bool m_End;
        private bool m_IsActive;

        private List<Object> m_ObjectList;
        private int m_Count;

        private Sound m_Sound;
        private Statistics m_Stats;

        /// <summary>
        /// Holds one entry per object and is sized from the list count at construction, so the
        /// shared list must keep that count.
        /// </summary>
        private float[] m_ObjectGravity;

        public TargetsFallRandomEvent(List<Object> objectList, Sound sound, Statistics stats)
        {
            m_ObjectList = objectList;
            m_Sound = sound;
            m_Stats = stats;
            m_ObjectGravity = new float[m_ObjectList.Count];
        }

        public void Init(int round)
        {
            m_Timer = new TimeSpan(0, 0, 4);
            m_End = false;
            m_IsActive = true;
            m_Count = 0;
            m_Stats.TotalTargets += m_ObjectList.Count;

            Random rand = new Random();
            for (int i = 0; i < m_ObjectList.Count; ++i)
            {
                m_ObjectList[i].IsActive = false;
                // rand.Next(170) gives 0 to 169, so X lands between -80 and 89 at Y 100. Moving by
                // the offset also carries the collision circles along.
                m_ObjectList[i].Move(new Vector3(-80 + rand.Next(170), 100.0f, 0.0f) - m_ObjectList[i].Position);
                m_ObjectList[i].PhysicsData.VelocityDirection = Vector3.Zero;
                m_ObjectGravity[i] = 4.5f;
            }
        }

        public void Update(TimeSpan deltaTime)
        {
            m_PreviousTime = m_Timer;
            m_Timer -= deltaTime;

            if (m_Timer < TimeSpan.Zero )
            {
                m_End = true;
                m_IsActive = false;
            }
            else if( m_Count < m_ObjectList.Count)
            {
                // This is true on crossing a whole second or the half-second mark, so one target
                // is released every 500 ms. Going from 4.000 to 3.983 releases the first target,
                // and crossing 3.500 releases the second.
                if (m_Timer.Seconds != m_PreviousTime.Seconds || 
                    (m_Timer.Milliseconds < 500 && m_PreviousTime.Milliseconds >= 500))
                {
                    m_ObjectList[m_Count].IsActive = true;
                    m_Count++;
                }
            }

            for (int i = 0; i < m_ObjectList.Count; ++i)
            {
                if (m_ObjectList[i].IsActive)
                {
                    m_ObjectGravity[i] -= 0.1f;
                    // The fall value drops by 0.1 per update from 4.5, so the speed goes 4.4, 4.3
                    // and down to near 0 after about 45 updates. It then grows again, because only
                    // the magnitude is used.
                    m_ObjectList[i].PhysicsData.VelocityDirectionY = -Math.Abs(m_ObjectGravity[i]);
                }
            }
        }

        public void HandleCollision(Object bullet, Object obj)
        {
            bullet.IsActive = false;
            obj.IsActive = false;

            m_Stats.TargetsHit += 1;
            m_Stats.ShotsHit += 1;

            m_Sound.Play("Hit");
        }

        public void Shutdown()
        {
            for (int i = 0; i < m_ObjectList.Count; ++i)
            {
                if (m_ObjectList[i].IsActive)
                {
                    m_Stats.TargetsNotHit += 1;
                    m_ObjectList[i].IsActive = false;
                }
            }
        }

        public bool End()
        {
            return m_End;
        }

        public bool Fail()
        {
            return false;
        }
        public void ResetFail()
        {

        }

        public bool IsActive
        {
            get { return m_IsActive; }
        }

        public TimeSpan Timer
        {
            get { return m_Timer; }
        }
    }
}
