/*
 * Runs a four-second round that launches the shared target objects in arcs from both sides and
 * records hits and misses in the shared Statistics. Init stages each object inactive at a launch
 * point with gravity and upward velocity. Update counts down and switches on the next object at
 * every half-second crossing. End turns true once the timer passes zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Shooting_Range
{
    class TargetsArcEvent : IEvent
    {
        private TimeSpan m_Timer;
        private TimeSpan m_PreviousTime;
        private bool m_End;
        
        private bool m_IsActive;

        private List<Object> m_ObjectList;
        private int m_Count;
        private Sound m_Sound;
        private Statistics m_Stats;

        public TargetsArcEvent(List<Object> objectList, Sound sound, Statistics stats)
        {
            m_ObjectList = objectList;
            m_Sound = sound;
            m_Stats = stats;
        }

        public void Init(int round)
        {
            m_Timer = new TimeSpan(0, 0, 4);
            m_End = false;
            m_IsActive = true;
            m_Count = 0;

            // Every object counts toward the total when the round starts, whether or not it is
            // released.
            m_Stats.TotalTargets += m_ObjectList.Count;

            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false;
                m_ObjectList[i].PhysicsData.Gravity = 0.2f;

                // Even indices launch from the left moving right and odd indices from the right
                // moving left, so the sides alternate. Move is given the offset from the current
                // position to the launch point.
                if (i % 2 == 0)
                {
                    m_ObjectList[i].Move(new Vector3(-80f, -100f, 0f) - m_ObjectList[i].Position);
                    m_ObjectList[i].PhysicsData.VelocityDirection = new Vector3(2f, 7f, 0f);
                }
                else
                {
                    m_ObjectList[i].Move(new Vector3(80f, -100f, 0f) - m_ObjectList[i].Position);
                    m_ObjectList[i].PhysicsData.VelocityDirection = new Vector3(-2f, 7f, 0f);
                }
            }
        }

        public void Update(TimeSpan deltaTime)
        {
            m_PreviousTime = m_Timer;
            m_Timer -= deltaTime;

            if (m_Timer < TimeSpan.Zero)
            {
                m_End = true;
                m_IsActive = false;
                return;
            }

            if (m_Count < m_ObjectList.Count)
            {
                // This is true when a whole second or the half-second mark is crossed. From 4.000,
                // a 16 ms step gives 3.984, so the first target launches at once, then one each at
                // 3.5, 3.0 and so on, up to eight per round.
                if (m_Timer.Seconds != m_PreviousTime.Seconds ||
                    (m_Timer.Milliseconds < 500 && m_PreviousTime.Milliseconds >= 500))
                {
                    m_ObjectList[m_Count].IsActive = true;
                    m_Count++;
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
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                // Targets still active when the event ends are counted as missed.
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
            get
            {
                return m_IsActive;
            }
        }

        public TimeSpan Timer
        {
            get
            {
                return m_Timer;
            }
        }
    }
}
