using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    /// <summary>
    /// Targets alternate entering from the left and right edges at half-second intervals over a 4 s
    /// round, and the round never reports failure.
    /// </summary>
    class TargetsSideToSideEvent : IEvent
    {
        /// <summary>
        /// Timer
        /// </summary>
        private TimeSpan m_Timer;
        /// <summary>
        /// Previous time
        /// </summary>
        private TimeSpan m_PreviousTime;
        /// <summary>
        /// End?
        /// </summary>
        private bool m_End;
        /// <summary>
        /// Active?
        /// </summary>
        private bool m_IsActive;
        /// <summary>
        /// Object list
        /// </summary>
        private List<Object> m_ObjectList;
        /// <summary>
        /// Counter
        /// </summary>
        private int m_Count;
        /// <summary>
        /// Sound
        /// </summary>
        private Sound m_Sound;
        /// <summary>
        /// Stats
        /// </summary>
        private Statistics m_Stats;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objectList">Object List</param>
        /// <param name="sound">Sound</param>
        /// <param name="stats">Statistics</param>
        public TargetsSideToSideEvent(List<Object> objectList, Sound sound, Statistics stats)
        {
            m_ObjectList = objectList;
            m_Sound = sound;
            m_Stats = stats;
        } // TargetsSideToSideEvent

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="round">Number of round</param>
        public void Init(int round)
        {
            // Four seconds give room for about eight half-second releases; a list longer than that
            // leaves the extra targets unreleased.
            m_Timer = new TimeSpan(0, 0, 4);
            m_End = false;
            m_IsActive = true;
            m_Count = 0;

            // Totals are added up front; Shutdown adds the ones still active as not hit.
            m_Stats.TotalTargets += m_ObjectList.Count;

            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false;
                // Gravity is cleared because the object list is shared with the jump-up round,
                // which sets it.
                m_ObjectList[i].PhysicsData.Gravity = 0;

                // Even indices start at x = -115 moving right at 4, odd indices start at x = 120
                // moving left at 4.
                if (i % 2 == 0)
                {
                    m_ObjectList[i].Move(
                        new Vector3(-115, 0, 0) - m_ObjectList[i].Position);
                    m_ObjectList[i].PhysicsData.VelocityDirection = new Vector3(4, 0, 0);
                }
                else
                {
                    m_ObjectList[i].Move(
                        new Vector3(120, 0, 0) - m_ObjectList[i].Position);
                    m_ObjectList[i].PhysicsData.VelocityDirection = new Vector3(-4, 0, 0);
                }
            }
        } // Init

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="deltaTime">Delta time</param>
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
                // One release per half-second boundary, the same cadence as the jump-up round.
                if (m_Timer.Seconds != m_PreviousTime.Seconds ||
                    ((m_Timer.Milliseconds < 500) && (m_PreviousTime.Milliseconds >= 500)))
                {
                    m_ObjectList[m_Count].IsActive = true;
                    m_Count++;
                }
            }
        } // Update

        /// <summary>
        /// Handle collision
        /// </summary>
        /// <param name="bullet">Bullet</param>
        /// <param name="obj">Object</param>
        public void HandleCollision(Object bullet, Object obj)
        {
            bullet.IsActive = false;
            obj.IsActive = false;

            m_Stats.TargetsHit++;
            m_Stats.ShotsHit++;

            m_Sound.Play("Hit");
        } // HandleCollision

        /// <summary>
        /// Shutdown
        /// </summary>
        public void Shutdown()
        {
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                // A target still active at Shutdown was never hit, so it counts as missed.
                if (m_ObjectList[i].IsActive)
                {
                    m_Stats.TargetsNotHit++;
                    m_ObjectList[i].IsActive = false;
                }
            }
        } // Shutdown

        /// <summary>
        /// Is Event End?
        /// </summary>
        /// <returns>Return End</returns>
        public bool End() { return m_End; }

        /// <summary>
        /// Is failed?
        /// </summary>
        /// <returns>Return Fail</returns>
        public bool Fail() { return false; }

        /// <summary>
        /// Reset Fail
        /// </summary>
        public void ResetFail()
        {
        } // ResetFail

        /// <summary>
        /// Is active?
        /// </summary>
        public bool IsActive { get { return m_IsActive; } }

        /// <summary>
        /// Get Timer
        /// </summary>
        public TimeSpan Timer { get { return m_Timer; } }
    } // TargetsSideToSideEvent
} // namespace
