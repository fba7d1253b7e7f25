/*
 * Runs one timed round in which a target cycles through a shuffled set of five letter disk models,
 * and the player must hit it while it shows the same model as a separate goal object. Init sets
 * the countdown, the letter-change interval and the shuffled order from the round number. Update
 * then moves the round through its phases: instructions with the goal shown, then the visible
 * target changing letter at fixed intervals, then either a hit or a timeout. HandleCollision
 * decides success or failure by comparing models. A correct hit and a timeout both set m_EndTime
 * so that End() turns true two seconds later, while a wrong hit only raises the fail flag, which
 * ResetFail clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class RandomLetterEvent : IEvent
    {
        /// <summary>
        /// Timer
        /// </summary>
        private TimeSpan m_Timer;
        /// <summary>
        /// Previous timer
        /// </summary>
        private TimeSpan m_PreviousTimer;
        /// <summary>
        /// End time
        /// </summary>
        private TimeSpan m_EndTime;
        /// <summary>
        /// Change timer
        /// </summary>
        private TimeSpan m_ChangeTimer;
        /// <summary>
        /// Change timer increment
        /// </summary>
        private TimeSpan m_ChangeIncrement;
        /// <summary>
        /// End?
        /// </summary>
        private bool m_End;
        /// <summary>
        /// Failed?
        /// </summary>
        private bool m_Fail;
        /// <summary>
        /// Active?
        /// </summary>
        private bool m_IsActive;
        /// <summary>
        /// Target object
        /// </summary>
        private Object m_TargetObject;
        /// <summary>
        /// Goal object
        /// </summary>
        private Object m_GoalObject;
        /// <summary>
        /// Model dictionary
        /// </summary>
        private Dictionary<string, Model> m_ModelDictionary;
        /// <summary>
        /// Model list
        /// </summary>
        private List<Model> m_ModelList;
        /// <summary>
        /// Next model
        /// </summary>
        private List<Model> m_NextModel;
        /// <summary>
        /// Next model index
        /// </summary>
        private int m_NextModelIndex;
        /// <summary>
        /// Instructions
        /// </summary>
        private Text m_Instructions;
        /// <summary>
        /// Instructions flag
        /// </summary>
        private bool m_InstructionsFlag;
        /// <summary>
        /// Instructions timer
        /// </summary>
        private TimeSpan m_InstructionsTimer;
        /// <summary>
        /// Timer text
        /// </summary>
        private Text m_TimerText;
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
        /// <param name="targetObject">Target object</param>
        /// <param name="goalObject">Goal object</param>
        /// <param name="modelDictionary">Model Dictionary</param>
        /// <param name="instructions">Instructions</param>
        /// <param name="timerText">Timer text</param>
        /// <param name="sound">Sound</param>
        /// <param name="stats">Statistics</param>
        public RandomLetterEvent(Object targetObject,
            Object goalObject,
            Dictionary<string, Model> modelDictionary,
            Text instructions, 
            Text timerText,
            Sound sound,
            Statistics stats)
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
        } // RandomLetterEvent

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="round">Number of round</param>
        public void Init(int round)
        {
            // Timer
            m_Timer = new TimeSpan(0, 0, 8) - 
                new TimeSpan(0, 0, 0, 0, 50 * round);
            // Tests only the whole-seconds component, so the floor takes effect once the total
            // drops below six seconds: round 40 gives exactly 6 s and keeps it, while round 41
            // gives 5.95 s, whose Seconds is 5, so it is raised to 6 s.
            if (m_Timer.Seconds < 6)
            {
                m_Timer = new TimeSpan(0, 0, 6);
            }

            m_PreviousTimer = m_Timer;
            // The first three seconds of the countdown are the instruction phase; Update ends it
            // once m_Timer drops below this mark.
            m_InstructionsTimer = m_Timer - new TimeSpan(0, 0, 3);

            // Change timer
            m_ChangeIncrement = new TimeSpan(0, 0, 1) - 
                new TimeSpan(0, 0, 0, 0, 50 * round);
            // The letter changes every 1 s minus 50 ms per round, but never faster than every 500
            // ms; round 4 gives 800 ms, and round 10 and later give 500 ms.
            if (m_ChangeIncrement < new TimeSpan(0, 0, 0, 0, 500))
            {
                m_ChangeIncrement = new TimeSpan(0, 0, 0, 0, 500);
            }
            // The first letter change comes one increment after the instructions disappear; Update
            // lowers this mark by one increment after each change.
            m_ChangeTimer = m_InstructionsTimer - m_ChangeIncrement;

            // TimeSpan.MinValue means no end is scheduled yet; a timeout or a correct hit replaces
            // it with a mark two seconds further down the countdown.
            m_EndTime = TimeSpan.MinValue;
            m_End = false;
            m_Fail = false;
            m_IsActive = true;
            m_InstructionsFlag = true;

            m_NextModelIndex = 0;

            // Model List
            m_ModelList.Clear();
            m_ModelList.Add(m_ModelDictionary["ADisk"]);
            m_ModelList.Add(m_ModelDictionary["BDisk"]);
            m_ModelList.Add(m_ModelDictionary["CDisk"]);
            m_ModelList.Add(m_ModelDictionary["DDisk"]);
            m_ModelList.Add(m_ModelDictionary["EDisk"]);

            // Next Model
            m_NextModel.Clear();
            Random random = new Random();
            // Draws models at random without replacement, leaving m_NextModel as a random ordering
            // of the five letters, which GetNextLetterModel then walks in a cycle.
            while (m_ModelList.Count != 0)
            {
                Model tempModel = m_ModelList[random.Next(m_ModelList.Count)];
                m_NextModel.Add(tempModel);
                m_ModelList.Remove(tempModel);
            }

            // Target object
            m_TargetObject.Move(Vector3.Zero - m_TargetObject.Position);
            m_TargetObject.Scale = new Vector3(0.50f, 0.50f, 0.50f);
            // m_NextModelIndex is 0 here and GetNextLetterModel advances before reading, so the
            // target starts on the second entry of the shuffled order.
            m_TargetObject.ModelData = GetNextLetterModel();
            m_TargetObject.IsActive = false;

            // Goal object
            m_GoalObject.Scale = new Vector3(0.10f, 0.10f, 0.10f);
            m_GoalObject.Position = new Vector3(7, 0, -40);
            // The goal takes one of the same five models, so it is part of the cycle the target
            // walks through.
            m_GoalObject.ModelData = m_NextModel[random.Next(m_NextModel.Count)];
            m_GoalObject.IsActive = true;

            // Instructions
            m_Instructions.IsActive = true;
        } // Init

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="deltaTime">Delta time</param>
        public void Update(TimeSpan deltaTime)
        {
            // Timer
            m_PreviousTimer = m_Timer;
            m_Timer -= deltaTime;

            // The display counts down only until an end is scheduled, so after a hit it freezes at
            // the hit time. The format is whole seconds and zero-padded milliseconds, e.g. 5 s 42
            // ms shows "5:042".
            if (m_EndTime == TimeSpan.MinValue)
            {
                string timeString = m_Timer.Seconds + ":" + 
                    m_Timer.Milliseconds.ToString().PadLeft(3, '0');
                m_TimerText.TextString = timeString;
            }

            // Ticks each time the whole-seconds value changes, but only while the round runs and
            // the timer text is visible.
            if (m_IsActive && m_TimerText.IsActive && m_Timer.Seconds != m_PreviousTimer.Seconds)
            {
                m_Sound.Play("Timer");
            }

            // Instruction timer
            if (m_InstructionsFlag && m_Timer < m_InstructionsTimer)
            {
                m_Instructions.IsActive = false;
                m_TargetObject.IsActive = true;
                m_InstructionsFlag = false;

                m_TimerText.IsActive = true;

                m_GoalObject.Position = new Vector3(-22, 15, -50);
            }

            // Change model
            if (m_Timer < m_ChangeTimer)
            {
                Model tempModel = GetNextLetterModel();
                // Draws again while the next model equals the one shown, so every change is
                // visible.
                while (tempModel == m_TargetObject.ModelData)
                {
                    tempModel = GetNextLetterModel();
                }
                m_TargetObject.ModelData = tempModel;
                m_ChangeTimer -= m_ChangeIncrement;
            }

            // End
            if (m_Timer < TimeSpan.Zero && m_EndTime == TimeSpan.MinValue)
            {
                m_Fail = true;
                m_IsActive = false;
                m_TargetObject.IsActive = false;
                m_GoalObject.IsActive = false;
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
                m_TimerText.TextString = "0:000";
            }
            // The countdown keeps running after a timeout or a hit, so End() turns true once it
            // passes m_EndTime.
            if (m_Timer <= m_EndTime)
            {
                m_End = true;
            }
        } // Update

        /// <summary>
        /// Handle collision
        /// </summary>
        /// <param name="bullet">Bullet</param>
        /// <param name="obj">Obect</param>
        public void HandleCollision(Object bullet, Object obj)
        {
            // A hit is correct only when the struck object shows the goal's model at that moment,
            // so the same target is right or wrong depending on when it is hit.
            if (obj.ModelData == m_GoalObject.ModelData)
            {
                m_TargetObject.IsActive = false;
                m_GoalObject.IsActive = false;

                m_IsActive = false;

                // Scheduling the end also freezes the timer text and keeps Update's timeout branch
                // from later marking the round as failed.
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);

                m_Stats.TargetsHit++;
                m_Stats.LeftoverTime += m_Timer;

                m_Sound.Play("Hit");
                m_Sound.Play("Success");
            }
            else
            {
                // A wrong hit leaves the round running; only the fail flag and the stats change.
                m_Fail = true;
                m_Stats.FailedTargetsHit++;
                m_Sound.Play("Fail");
            }

            m_Stats.ShotsHit++;

            bullet.IsActive = false;
        } // HandleCollision

        /// <summary>
        /// Shutdown
        /// </summary>
        public void Shutdown()
        {
            m_TargetObject.IsActive = false;
            m_GoalObject.IsActive = false;
            m_Instructions.IsActive = false;
            m_TimerText.IsActive = false;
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
        public bool Fail() { return m_Fail; }

        /// <summary>
        /// Reset Fail
        /// </summary>
        public void ResetFail()
        {
            m_Fail = false;
        } // ResetFail

        /// <summary>
        /// Get Timer
        /// </summary>
        public TimeSpan Timer { get { return m_Timer; } }

        // Get next letter
        private Model GetNextLetterModel()
        {
            // Advances before reading and wraps at the list length, so with five entries the index
            // runs 1, 2, 3, 4, 0, 1 and so on.
            m_NextModelIndex++;

            if (m_NextModelIndex >= m_NextModel.Count)
            {
                m_NextModelIndex = 0;
            }

            return m_NextModel[m_NextModelIndex];
        } // GetNextLetterModel

        /// <summary>
        /// Is active?
        /// </summary>
        public bool IsActive { get { return m_IsActive; } }
    } // RandomLetterEvent
} // namespace
