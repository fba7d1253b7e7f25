/*
 * Runs one timed round in which a target disk cycles through five colours and the player must
 * shoot it while it matches the goal disk. Init sets the round's times from the round number,
 * shuffles the disk models into a fixed cycle, and places the target and the goal. Update counts
 * down, ends the instruction phase, changes the target's colour at a fixed interval and marks
 * failure when the time runs out. HandleCollision settles each shot. End turns true two seconds
 * after the round is won or lost, measured through m_EndTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class RandomColorEvent : IEvent
    {
        private TimeSpan m_Timer;
        private TimeSpan m_PreviousTimer;
        /// <summary>
        /// Holds TimeSpan.MinValue while the round is running. Once set, it is the remaining-time
        /// mark at which End turns true.
        /// </summary>
        private TimeSpan m_EndTime;

        private TimeSpan m_ChangeTimer;
        private TimeSpan m_ChangeIncrement;

        private bool m_End;
        private bool m_Fail;
        private bool m_IsActive;

        private Object m_TargetObject;
        private Object m_GoalObject;

        private Dictionary<string, Model> m_ModelDictionary;
        private List<Model> m_ModelList;
        /// <summary>
        /// The shuffled order of the five disk models; the target cycles through it and the goal is
        /// picked from it.
        /// </summary>
        private List<Model> m_NextModel;
        /// <summary>
        /// Init does not reset it, so the cycle carries on from where the previous round stopped.
        /// </summary>
        private int m_NextModelIndex;

        private Text m_Instructions;
        private bool m_InstructionsFlag;
        private TimeSpan m_InstructionsTimer;

        private Text m_TimerText;

        private Sound m_Sound;
        private Statistics m_Stats;

        public RandomColorEvent(Object targetObject, Object goalObject, Dictionary<string, Model> modelDictionary, Text instructions, Text timerText, Sound sound, Statistics stats)
        {
            m_TargetObject = targetObject;
            m_GoalObject = goalObject;
            m_ModelDictionary = modelDictionary;
            m_Instructions = instructions;
            m_TimerText = timerText;
            m_ModelList = new List<Model>();
            m_NextModel = new List<Model>();
            m_Sound = sound;
            m_Stats = stats;
        }

        public void Init(int round)
        {
            // Round 10 gives 8000 - 500 = 7500 ms. Round 41 gives 5950 ms, whose whole-second part
            // 5 is below 6, so the time is clamped to 6 s.
            m_Timer = new TimeSpan(0, 0, 8) - new TimeSpan(0, 0, 0, 0, 50 * round);
            if (m_Timer.Seconds < 6)
                m_Timer = new TimeSpan(0, 0, 6);

            m_PreviousTimer = m_Timer;
            m_InstructionsTimer = m_Timer - new TimeSpan(0, 0, 3);
            // Round 4 gives 800 ms between colour changes, and from round 10 on the 500 ms floor
            // applies. In round 0 the instructions show until 5 s remain, and the first change
            // comes at 4 s.
            m_ChangeIncrement = new TimeSpan(0, 0, 1) - new TimeSpan(0, 0, 0, 0, 50 * round);
            if (m_ChangeIncrement < new TimeSpan(0, 0, 0, 0, 500))
                m_ChangeIncrement = new TimeSpan(0, 0, 0, 0, 500);
            m_ChangeTimer = m_InstructionsTimer - m_ChangeIncrement;
            m_EndTime = TimeSpan.MinValue;
            m_End = false;
            m_Fail = false;
            m_IsActive = true;
            m_InstructionsFlag = true;

            m_ModelList.Clear();
            m_ModelList.Add(m_ModelDictionary["BlueDisk"]);
            m_ModelList.Add(m_ModelDictionary["RedDisk"]);
            m_ModelList.Add(m_ModelDictionary["GreenDisk"]);
            m_ModelList.Add(m_ModelDictionary["YellowDisk"]);
            m_ModelList.Add(m_ModelDictionary["WhiteDisk"]);
            m_NextModel.Clear();
            Random rand = new Random();

            // Picking a random remaining model and removing it builds a random permutation of the
            // five disks.
            while (m_ModelList.Count != 0)
            {
                Model m = m_ModelList[rand.Next(m_ModelList.Count)];
                m_NextModel.Add(m);
                m_ModelList.Remove(m);
            }

            // Moving by the offset to the origin carries the collision circles along, which
            // setting Position would not do.
            m_TargetObject.Move(Vector3.Zero - m_TargetObject.Position);
            m_TargetObject.Scale = new Vector3(0.5f, 0.5f, 0.5f);
            m_TargetObject.ModelData = GetNextColorModel();
            m_TargetObject.IsActive = false;

            m_GoalObject.Scale = new Vector3(0.1f, 0.1f, 0.1f);
            m_GoalObject.Position = new Vector3(7.0f, 0.0f, -40.0f);
            // The target cycles through the whole list, so the goal colour is certain to come up.
            m_GoalObject.ModelData = m_NextModel[rand.Next(m_NextModel.Count)];
            m_GoalObject.IsActive = true;
            
            m_Instructions.IsActive = true;
        }

        public void Update(TimeSpan deltaTime)
        {
            m_PreviousTimer = m_Timer;
            m_Timer -= deltaTime;
            if (m_EndTime == TimeSpan.MinValue)
            {
                // Milliseconds is padded on the left, so 5 ms shows as 005; after the round ends
                // the text stays frozen.
                string str = m_Timer.Seconds + ":" + m_Timer.Milliseconds.ToString().PadLeft(3, '0');
                m_TimerText.TextString = str;
            }

            // Plays a tick each time the whole-second part of the remaining time changes while the
            // round is live and the timer is shown.
            if (m_IsActive && m_TimerText.IsActive && m_Timer.Seconds != m_PreviousTimer.Seconds)
            {
                m_Sound.Play("Timer");
            }

            if (m_InstructionsFlag && m_Timer < m_InstructionsTimer)
            {
                m_Instructions.IsActive = false;
                m_TargetObject.IsActive = true;
                m_InstructionsFlag = false;
                m_TimerText.IsActive = true;
                m_GoalObject.Position = new Vector3(-22.0f, 15.0f, -50.0f);
            }

            // The mark drops by one increment after each change, so there is one change per
            // interval. The loop moves on through the cycle until it reaches a model other than
            // the current one.
            if (m_Timer < m_ChangeTimer)
            {
                Model m = GetNextColorModel();
                while (m == m_TargetObject.ModelData)
                {
                    m = GetNextColorModel();
                }
                m_TargetObject.ModelData = m;
                m_ChangeTimer -= m_ChangeIncrement;
            }

            if (m_Timer < TimeSpan.Zero && m_EndTime == TimeSpan.MinValue)
            {
                m_Fail = true;
                m_IsActive = false;
                m_TargetObject.IsActive = false;
                m_GoalObject.IsActive = false;
                // The m_EndTime check above makes this run once, and End reports true two seconds
                // later.
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
                m_TimerText.TextString = "0:000";
            }

            if (m_Timer <= m_EndTime)
            {
                m_End = true;
            }
        }

        public void HandleCollision(Object bullet, Object obj)
        {
            // Models are compared by reference, so a shot succeeds only when the struck object
            // shows the goal's model.
            if (obj.ModelData == m_GoalObject.ModelData)
            {
                m_TargetObject.IsActive = false;
                m_GoalObject.IsActive = false;
                m_IsActive = false;
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);

                m_Stats.TargetsHit += 1;
                m_Stats.LeftoverTime += m_Timer;

                m_Sound.Play("Hit");
                m_Sound.Play("Success");
            }
            else
            {
                // A wrong colour sets the failure flag but leaves the round running; ResetFail
                // clears the flag.
                m_Fail = true;
                m_Stats.FailedTargetsHit += 1;
                m_Sound.Play("Fail");
            }
            m_Stats.ShotsHit += 1;

            bullet.IsActive = false;
        }

        public void Shutdown()
        {
            m_TargetObject.IsActive = false;
            m_GoalObject.IsActive = false;
            m_Instructions.IsActive = false;
            m_TimerText.IsActive = false;
        }

        public bool End()
        {
            return m_End;
        }

        public bool Fail()
        {
            return m_Fail;
        }
        public void ResetFail()
        {
            m_Fail = false;
        }

        public TimeSpan Timer
        {
            get { return m_Timer; }
        }

        private Model GetNextColorModel()
        {
            ++m_NextModelIndex;
            if (m_NextModelIndex >= m_NextModel.Count)
                m_NextModelIndex = 0;

            return m_NextModel[m_NextModelIndex];
        }

        public bool IsActive
        {
            get { return m_IsActive; }
        }
    }
}
