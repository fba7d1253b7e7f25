/*
 * Accumulates session counters and times for shots, targets, rounds and score. The event classes
 * add to ShotsHit, TargetsHit, FailedTargetsHit and LeftoverTime as shots land and rounds finish.
 * It computes nothing itself: the accuracies and score hold whatever callers store.
 */
using System;

namespace Shooting_Range
{
    class Statistics
    {
        private int m_ShotsFired;
        private int m_ShotsHit;

        private int m_TotalTargets;
        private int m_TargetsHit;
        private int m_FailedTargetsHit;
        private int m_TargetsMissed;
        private int m_TargetsNotHit;

        /// <summary>
        /// Both accuracies start at 100 after Reset and change only when a caller sets them.
        /// </summary>
        private float m_ShotAccuracy;
        private float m_LogicAccuracy;

        private TimeSpan m_TotalTime;
        /// <summary>
        /// Sum of the countdown time left at each successful round finish, added by the event
        /// classes.
        /// </summary>
        private TimeSpan m_LeftoverTime;

        private int m_RoundsPassed;

        private int m_Score;

        /// <summary>
        /// Calling Reset here keeps the starting values defined in one place.
        /// </summary>
        public Statistics() { Reset(); }

        /// <summary>
        /// Restores every field in place: counts and times to zero, both accuracies to 100. Every
        /// object holding this shared instance sees the cleared values.
        /// </summary>
        public void Reset()
        {
            m_ShotAccuracy = 100;
            m_LogicAccuracy = 100;

            m_FailedTargetsHit = 0;
            m_LeftoverTime = TimeSpan.Zero;

            m_RoundsPassed = 0;

            m_Score = 0;
            m_ShotsFired = 0;
            m_ShotsHit = 0;

            m_TargetsHit = 0;
            m_TargetsMissed = 0;
            m_TargetsNotHit = 0;
            m_TotalTargets = 0;

            m_TotalTime = TimeSpan.Zero;
        }

        /// <summary>
        /// The setters store values unchecked. Callers' ++ on a count reads through get and writes
        /// back through set.
        /// </summary>
        public int ShotsFired
        {
            get { return m_ShotsFired; }
            set { m_ShotsFired = value; }
        }

        public int ShotsHit
        {
            get { return m_ShotsHit; }
            set { m_ShotsHit = value; }
        }

        public int TotalTargets
        {
            get { return m_TotalTargets; }
            set { m_TotalTargets = value; }
        }

        public int TargetsHit
        {
            get { return m_TargetsHit; }
            set { m_TargetsHit = value; }
        }

        public int FailedTargetsHit
        {
            get { return m_FailedTargetsHit; }
            set { m_FailedTargetsHit = value; }
        }

        public int TargetsMissed
        {
            get { return m_TargetsMissed; }
            set { m_TargetsMissed = value; }
        }

        public int TargetsNotHit
        {
            get { return m_TargetsNotHit; }
            set { m_TargetsNotHit = value; }
        }

        public float ShotAccuracy
        {
            get { return m_ShotAccuracy; }
            set { m_ShotAccuracy = value; }
        }

        public float LogicAccuracy
        {
            get { return m_LogicAccuracy; }
            set { m_LogicAccuracy = value; }
        }

        public TimeSpan TotalTime
        {
            get { return m_TotalTime; }
            set { m_TotalTime = value; }
        }

        public TimeSpan LeftoverTime
        {
            get { return m_LeftoverTime; }
            set { m_LeftoverTime = value; }
        }

        public int RoundsPassed
        {
            get { return m_RoundsPassed; }
            set { m_RoundsPassed = value; }
        }

        public int Score
        {
            get { return m_Score; }
            set { m_Score = value; }
        }

    }
}
