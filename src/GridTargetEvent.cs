/*
 * Runs one round of a shoot-the-matching-disk challenge. One randomly chosen model becomes the
 * goal and is shown beside the instructions, and a few of the shared targets get that same model
 * among decoys. Init sets up the round. Update counts down each frame and moves from the
 * instructions to shooting, then to success or timeout, then to End. HandleCollision scores each
 * hit. Success and timeout both leave a two second tail before End turns true. The targets, texts,
 * sound and statistics belong to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class GridTargetEvent : IEvent
    {
        private TimeSpan m_Timer;
        private TimeSpan m_PreviousTimer;
        private TimeSpan m_EndTime; // After removing the last Object, this is how much farther you must wait to pass check event
        private bool m_End;
        private bool m_Fail;
        private bool m_IsActive;
        private List<Object> m_ObjectList;
        /// <summary>
        /// Candidate models, rebuilt by every Init. The goal model is removed from this list so
        /// that no decoy can match it.
        /// </summary>
        private List<Model> m_ModelList;
        private Dictionary<string, Model> m_ModelDictionary;
        private Object m_GoalObject; // Keep track of where the target is set.
        private Text m_Instructions;
        private bool m_InstructionsFlag;
        private TimeSpan m_InstructionsTimer;
        private Text m_TimerText;
        /// <summary>
        /// After the last goal target is hit, Update drops this to -1 so that its success block
        /// runs only once.
        /// </summary>
        private int m_Count; // used for holding targets count.
        private Sound m_Sound;
        private Statistics m_Stats;

        public GridTargetEvent(List<Object> objectList, Dictionary<string, Model> modelDictionary, Object goalObject, Text instructions, Text timerText, Sound sound, Statistics stats)
        {
            m_ObjectList = objectList;
            m_ModelDictionary = modelDictionary;
            m_ModelList = new List<Model>();
            m_GoalObject = goalObject;
            m_Instructions = instructions;
            m_TimerText = timerText;
            m_Sound = sound;
            m_Stats = stats;
        }

        public void Init(int round)
        {
            // Round 1 is subtracted by 0.05, round2 (0.1), round3 (0.15), subs from the 8... both around difficulty
            m_Timer = new TimeSpan(0, 0, 8) - new TimeSpan(0, 0, 0, 0, 50 * round); 
            // Example: round 10 gives 8000 - 500 = 7500 ms. Round 41 gives 5950 ms, whose Seconds
            // part is 5, so it is raised to a flat 6 s.
            if (m_Timer.Seconds < 6) { m_Timer = new TimeSpan(0, 0, 6); } // stop including time subtraction at 6 seconds
            m_PreviousTimer = m_Timer;
            // The instructions take the first three seconds of the countdown, so a 7.5 s round
            // lets the player shoot once the timer falls below 4.5 s.
            m_InstructionsTimer = m_Timer - new TimeSpan(0, 0, 3); // 3 seconds subs from init time
            m_TimerText.IsActive = false;
            m_Instructions.IsActive = true;
            m_InstructionsFlag = true;
            m_End = false;
            m_Fail = false;
            m_IsActive = true;
            // MinValue means no end is scheduled yet. Update tests for it before refreshing the
            // timer text and before allowing the timeout branch.
            m_EndTime = TimeSpan.MinValue;
            // Integer division: round 25 gives 3 + 2 = 5 goal targets, and from round 30 on the
            // count is held at 6.
            m_Count = 3 + round / 10; // show 3 at a time, adding one every time the user finishes 10 completions
            if (m_Count > 6) { m_Count = 6; } 

            // Each lookup throws KeyNotFoundException if that model name was never loaded.
            m_ModelList.Clear();
            m_ModelList.Add(m_ModelDictionary["BlueDisk"]);
            m_ModelList.Add(m_ModelDictionary["RedDisk"]);
            m_ModelList.Add(m_ModelDictionary["GreenDisk"]);
            m_ModelList.Add(m_ModelDictionary["YellowDisk"]);
            m_ModelList.Add(m_ModelDictionary["OneDisk"]);
            m_ModelList.Add(m_ModelDictionary["TwoDisk"]);
            m_ModelList.Add(m_ModelDictionary["ThreeDisk"]);
            m_ModelList.Add(m_ModelDictionary["FourDisk"]);
            m_ModelList.Add(m_ModelDictionary["FiveDisk"]);
            m_ModelList.Add(m_ModelDictionary["ADisk"]);
            m_ModelList.Add(m_ModelDictionary["BDisk"]);
            m_ModelList.Add(m_ModelDictionary["CDisk"]);
            m_ModelList.Add(m_ModelDictionary["DDisk"]);
            m_ModelList.Add(m_ModelDictionary["EDisk"]);
            
            Random r = new Random();
            
            m_GoalObject.ModelData = m_ModelList[r.Next(m_ModelList.Count)];
            m_GoalObject.Scale = new Vector3(0.1f, 0.1f, 0.1f);
            m_GoalObject.Position = new Vector3(8.5f, 0, -40); // Center for instructions
            m_GoalObject.IsActive = true;
            m_ModelList.Remove(m_GoalObject.ModelData);

            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].ModelData = m_ModelList[r.Next(m_ModelList.Count)];
                m_ObjectList[i].IsActive = false;
            }

            // Puts the goal model on m_Count different targets, because the retry loop skips
            // targets that already carry it. The list therefore must hold at least m_Count
            // objects.
            for (int i = 0; i < m_Count; i++)
            {
                Object temp = m_ObjectList[r.Next(m_ObjectList.Count)];
                while (temp.ModelData == m_GoalObject.ModelData)
                {
                    temp = m_ObjectList[r.Next(m_ObjectList.Count)];
                }
                temp.ModelData = m_GoalObject.ModelData;
            }
        }

        public void Update(TimeSpan deltaTime)
        {
            // Keeping the old value lets the tick sound play only when the whole-second part
            // changes, for example from 5.01 s to 4.99 s.
            m_PreviousTimer = m_Timer;
            
            m_Timer = m_Timer - deltaTime;

            // Shows seconds and zero-padded milliseconds, so 4.07 s reads "4:070". Once an end is
            // scheduled, the text stops updating.
            if (m_EndTime == TimeSpan.MinValue)
            {
                int tempSec = m_Timer.Seconds;
                string tempMilli = m_Timer.Milliseconds.ToString().PadLeft(3, '0');
                string tempTime = tempSec.ToString() + ':' + tempMilli;
                m_TimerText.TextString = tempTime;
            }

            if (m_IsActive && m_TimerText.IsActive && m_Timer.Seconds != m_PreviousTimer.Seconds)
            {
                m_Sound.Play("Timer");
            }

            // Runs once, three seconds in. It hides the instructions, shows the timer, moves the
            // goal sample from the centre to its corner and reveals every target.
            if (m_InstructionsFlag == true && m_Timer < m_InstructionsTimer)
            {
                m_Instructions.IsActive = false;
                m_InstructionsFlag = false;
                m_TimerText.IsActive = true;
                m_GoalObject.Position = new Vector3(-22, 15f, -50); // Object changes positions when we start round
                for (int i = 0; i < m_ObjectList.Count; i++)
                {
                    m_ObjectList[i].IsActive = true; // activate the targets, hide the instructions
                }
            }
            // All goal targets are hit. End is scheduled two seconds of countdown later, and the
            // time left is added to the statistics.
            if (m_Count == 0)
            {
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
                m_Count--; // so it does not continually loop into this block, causing problems with endTime
                m_IsActive = false;
                m_Stats.LeftoverTime += m_Timer;
                m_Sound.Play("Success");
            }

            // If we are presenting on instructions screen, then ignore this, wait until after it has passed
            if (m_Timer < TimeSpan.Zero && m_EndTime == TimeSpan.MinValue) // if time.. aka timer... has ran out
            {
                // The MinValue test keeps a timeout from overriding an earlier success and lets
                // this block run only once.
                m_Fail = true;
                m_IsActive = false;
                m_GoalObject.IsActive = false;
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2); // next time event is true if we are past 2 seconds of current time.
                m_TimerText.TextString = "0:000";
                for (int i = 0; i < m_ObjectList.Count; i++)
                {
                    m_ObjectList[i].IsActive = false;
                }
            }

            // Before success or timeout, m_EndTime is MinValue, so this comparison cannot pass.
            if (m_Timer <= m_EndTime)
            {
                m_End = true;
            }
           
        }

        public void HandleCollision(Object bullet, Object obj)
        {
            if (obj.ModelData == m_GoalObject.ModelData)
            {
                m_Count--;
                obj.IsActive = false;
                m_Stats.TargetsHit++;
                m_Sound.Play("Hit");
            }
            else if(m_IsActive == true)
            {
                // A decoy hit counts as a failure only while the round is running, so shots during
                // the two second tail are not penalised.
                m_Fail = true;
                m_Stats.FailedTargetsHit++;
                m_Sound.Play("Fail");
            }
            // Every collision counts as a shot that hit something, and the bullet is removed
            // whatever it struck.
            m_Stats.ShotsHit++;
            bullet.IsActive = false;
        }

        public void Shutdown()
        {
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false; // hide the targets
            }
            m_GoalObject.IsActive = false; // hide the goal
            m_Instructions.IsActive = false;
            m_TimerText.IsActive = false;
        }

        public bool End() { return m_End; }
        public bool Fail() { return m_Fail; }
        public void ResetFail() { m_Fail = false; }
        
        public TimeSpan Timer { get { return m_Timer; } }
        public bool IsActive { get { return m_IsActive; } }
    }
}
