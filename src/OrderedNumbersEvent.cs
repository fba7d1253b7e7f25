using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    /// <summary>
    /// Same flow as the lettered event, but with disks one to five.
    /// </summary>
    class OrderedNumbersEvent : IEvent
    {
        private TimeSpan m_Timer;
        private TimeSpan m_PreviousTimer;
        private TimeSpan m_EndTime; // After removing the last Object, this is how much farther you must wait to pass check event
        private bool m_End;
        private bool m_Fail;
        private bool m_IsActive;
        private uint m_Count;

        private List<Object> m_ObjectList;
        private Dictionary<string, Model> m_ModelDictionary;
        private Text m_Instructions;
        private bool m_InstructionsFlag;
        private TimeSpan m_InstructionsTimer;
        private Text m_TimerText;
        private Sound m_Sound;
        private Statistics m_Stats;

        public OrderedNumbersEvent(List<Object> objectList, Dictionary<string, Model> modelDictionary, Text instructions, Text timerText, Sound sound, Statistics stats)
        {
            // Slots 0 to 4 are indexed directly, so any other count throws here.
            if (objectList.Count != 5) { throw new Exception("Error: Improperly sized list passed into OrderedNumbers event"); }
            m_ObjectList = objectList;
            m_ModelDictionary = modelDictionary;
            m_Instructions = instructions;
            m_TimerText = timerText;
            m_Sound = sound;
            m_Stats = stats;
        }

        public void Init(int round)
        {
            // Round 1 is subtracted by 0.05, round2 (0.1), round3 (0.15), subs from the 8... both around difficulty
            m_Timer = new TimeSpan(0, 0, 8) - new TimeSpan(0, 0, 0, 0, 50 * round); 
            // Round 40 reaches the 6-second floor; later rounds stay at 6 seconds.
            if (m_Timer.Seconds < 6) { m_Timer = new TimeSpan(0, 0, 6); } // stop including time subtraction at 6 seconds
            m_PreviousTimer = m_Timer; 
            m_InstructionsTimer = m_Timer - new TimeSpan(0, 0, 3); // 3 seconds subs from init time
            m_End = false;
            m_Fail = false;
            m_InstructionsFlag = true;
            m_IsActive = true; 
            m_EndTime = TimeSpan.MinValue; 
            m_Count = 1; 

            // Slot order matches the required hit order.
            m_ObjectList[0].ModelData = m_ModelDictionary["OneDisk"];
            m_ObjectList[1].ModelData = m_ModelDictionary["TwoDisk"];
            m_ObjectList[2].ModelData = m_ModelDictionary["ThreeDisk"];
            m_ObjectList[3].ModelData = m_ModelDictionary["FourDisk"];
            m_ObjectList[4].ModelData = m_ModelDictionary["FiveDisk"];

            Random r = new Random();

            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false; // Put Object on up and wait for event.init().
                // Random the target areas, excluding the center, we will allow targets to be on top of each other to make it harder
                m_ObjectList[i].Move(new Vector3(r.Next(-80, 90), r.Next(-20, 20), m_ObjectList[i].PositionZ) - m_ObjectList[i].Position); 
            }

            m_Instructions.IsActive = true;
        }

        public void Update(TimeSpan deltaTime)
        {
            m_PreviousTimer = m_Timer;

            m_Timer = m_Timer - deltaTime;

            // The display text is frozen once an end time is set.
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

            if (m_InstructionsFlag == true && m_Timer < m_InstructionsTimer)
            {
                m_Instructions.IsActive = false;
                m_InstructionsFlag = false;
                m_TimerText.IsActive = true;
                for (int i = 0; i < m_ObjectList.Count; i++)
                {
                    m_ObjectList[i].IsActive = true; // activate the targets, hide the instructions
                }
            }

            // if time is greater than instructions viewing time,  (doesn't need to go backwards in time, it has already updated to forward) aka, if we are past
            // the stage where instructions should be viewed then allow completion, by comparing the current timer with the timeout

            // If we are presenting on instructions screen, then ignore this, wait until after it has passed
            if (m_Timer < TimeSpan.Zero && m_EndTime == TimeSpan.MinValue) 
            {
                m_Fail = true;
                m_IsActive = false;
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2); // next time event is true if we are past 2 seconds of current time.
                m_TimerText.TextString = "0:000";
                for (int i = 0; i < m_ObjectList.Count; i++)
                {
                    m_ObjectList[i].IsActive = false;
                }
            }

            // End becomes true two seconds after completion or timeout.
            if (m_Timer <= m_EndTime)
            {
                m_End = true;
            }
        }

        /// <summary>
        /// Any collision that is not the next disk in order, including hits after completion,
        /// counts as a failure.
        /// </summary>
        public void HandleCollision(Object bullet, Object obj)
        {
            if (m_Count == 1 && obj.ModelData == m_ModelDictionary["OneDisk"])
            {
                m_ObjectList[0].IsActive = false;
                m_Count++;
                m_Stats.TargetsHit++;
                m_Sound.Play("Hit");
            }
            else if (m_Count == 2 && obj.ModelData == m_ModelDictionary["TwoDisk"])
            {
                m_ObjectList[1].IsActive = false;
                m_Count++;
                m_Stats.TargetsHit++;
                m_Sound.Play("Hit");
            }
            else if (m_Count == 3 && obj.ModelData == m_ModelDictionary["ThreeDisk"])
            {
                m_ObjectList[2].IsActive = false;
                m_Count++;
                m_Stats.TargetsHit++;
                m_Sound.Play("Hit");
            }
            else if (m_Count == 4 && obj.ModelData == m_ModelDictionary["FourDisk"])
            {
                m_ObjectList[3].IsActive = false;
                m_Count++;
                m_Stats.TargetsHit++;
                m_Sound.Play("Hit");
            }
            else if (m_Count == 5 && obj.ModelData == m_ModelDictionary["FiveDisk"])
            {
                m_ObjectList[4].IsActive = false;
                m_Count++;
                m_Stats.TargetsHit++;
                // Leftover time is added only on a clean finish of all five disks.
                m_Stats.LeftoverTime += m_Timer;
                m_IsActive = false;
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
                m_Sound.Play("Hit");
                m_Sound.Play("Success");
            }
            else
            {
                m_Fail = true;
                m_Stats.FailedTargetsHit++;
                m_Sound.Play("Fail");
            }
            m_Stats.ShotsHit++;
            bullet.IsActive = false;
        }

        public void Shutdown()
        {
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false; // hide targets
            }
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
