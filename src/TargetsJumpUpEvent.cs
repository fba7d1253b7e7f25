using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    /// <summary>
    /// Targets rise from below at half-second intervals under gravity; the round lasts 4 s and
    /// never reports failure.
    /// </summary>
    class TargetsJumpUpEvent : IEvent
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
        public TargetsJumpUpEvent(List<Object> objectList, Sound sound, Statistics stats)
        {
            m_ObjectList = objectList;
            m_Sound = sound;
            m_Stats = stats;
        } // TargetsJumpUpEvent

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

            // Every target counts toward the total up front; unhit ones are counted as not hit at
            // Shutdown.
            m_Stats.TotalTargets += m_ObjectList.Count;

            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false;
                // Offset move placing the targets 35 apart from x = -75 at y = -100, below the
                // view.
                m_ObjectList[i].Move(new Vector3(-75 + 35 * i, -100, 0) -
                    m_ObjectList[i].Position);
                // An upward speed of 7 with gravity 0.20 makes each target rise and fall back.
                m_ObjectList[i].PhysicsData.VelocityDirection = new Vector3(0, 7, 0);
                m_ObjectList[i].PhysicsData.Gravity = 0.20f;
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
                // Fires when the clock crosses a whole second or the half-second mark, so one
                // target is released every 0.5 s; none is released on the first frame.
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
            // Every hit counts as a target hit, because only this round's targets can collide.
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
                // Targets still active at the end were never hit, including ones that left the
                // view.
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
        /// Get Timer
        /// </summary>
        public TimeSpan Timer { get { return m_Timer; } }

        /// <summary>
        /// Is active?
        /// </summary>
        public bool IsActive { get { return m_IsActive; } }
    } // TargetsJumpUpEvent
} // namespace
