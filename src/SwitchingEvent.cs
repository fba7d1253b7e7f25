/*
 * Runs a round in which several objects show their models, with one of them carrying a target
 * model, and then all turn white and swap places in pairs a number of times. After the swaps, the
 * player must shoot the object that carries the target. Init chooses the models, places the
 * objects and stores clones whose models are later used to reveal each object. Update walks the
 * phases: instructions, a two-second showing, the swaps with the countdown paused, and then the
 * countdown with shooting allowed. Each swap sets opposite velocities on two objects and waits
 * until the left one reaches the right one's starting x, then snaps both into place. A correct hit
 * or a timeout schedules the end two seconds later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class SwitchingEvent : IEvent
    {
        /// <summary>
        /// Timer
        /// </summary>
        private TimeSpan m_Timer;
        /// <summary>
        /// Countdown value from the previous Update; when its whole-seconds part differs from
        /// m_Timer's, the tick sound plays.
        /// </summary>
        private TimeSpan m_PreviousTimer;
        /// <summary>
        /// End time
        /// </summary>
        private TimeSpan m_EndTime;
        /// <summary>
        /// End?
        /// </summary>
        private bool m_End;
        /// <summary>
        /// Failed?
        /// </summary>
        private bool m_Fail;
        /// <summary>
        /// Active
        /// </summary>
        private bool m_IsActive;
        /// <summary>
        /// New Switch flag
        /// </summary>
        private bool m_NewSwitchFlag;
        /// <summary>
        /// Switch flag
        /// </summary>
        private bool m_SwitchFlag;
        /// <summary>
        /// Object list
        /// </summary>
        private List<Object> m_ObjectList;
        /// <summary>
        /// Original object list
        /// </summary>
        private List<Object> m_OriginalObjectList;
        /// <summary>
        /// Model dictionary
        /// </summary>
        private Dictionary<string, Model> m_ModelDictionary;
        /// <summary>
        /// Color model list
        /// </summary>
        private List<Model> m_ModelList;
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
        /// Show timer
        /// </summary>
        private TimeSpan m_ShowTimer;
        /// <summary>
        /// Show flag
        /// </summary>
        private bool m_ShowFlag;
        /// <summary>
        /// Timer text
        /// </summary>
        private Text m_TimerText;
        /// <summary>
        /// Ammount of objects to switch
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
        /// Speed
        /// </summary>
        private float m_Speed;
        /// <summary>
        /// First object to be switched
        /// </summary>
        private Object m_FirstSwitchObject;
        /// <summary>
        /// Second object to be switched
        /// </summary>
        private Object m_SecondSwitchObject;
        /// <summary>
        /// First object's position
        /// </summary>
        private Vector3 m_FirstObjectPosition;
        /// <summary>
        /// Second object's position
        /// </summary>
        private Vector3 m_SecondObjectPosition;
        /// <summary>
        /// Target model
        /// </summary>
        private Model m_TargetModel;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objectList">Object List</param>
        /// <param name="modelDictionary">Model dictionary</param>
        /// <param name="instructions">Instructions</param>
        /// <param name="timerText">Timer text</param>
        /// <param name="sound">Sound</param>
        /// <param name="stats">Statistics</param>
        public SwitchingEvent(List<Object> objectList, 
            Dictionary<string, Model> modelDictionary, 
            Text instructions, 
            Text timerText,
            Sound sound,
            Statistics stats)
        {
            // The list comes from the caller, and the event moves and re-models these same
            // objects; each index must stay aligned with m_OriginalObjectList.
            m_ObjectList = objectList;
            m_OriginalObjectList = new List<Object>();
            m_ModelDictionary = modelDictionary;
            m_Instructions = instructions;
            m_TimerText = timerText;
            m_Sound = sound;
            m_Stats = stats;

            m_ModelList = new List<Model>();
            // Fourteen candidate models; Init draws the target model and a different model for the
            // other objects from these.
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
        } // SwitchingEvent

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="round">Number of round</param>
        public void Init(int round)
        {
            // The 8 s countdown does not depend on the round. From 8 s to 5 s the instructions
            // show, from 5 s to 3 s the models show, and the rest counts only after the swaps,
            // since Update pauses the countdown while swapping.
            m_Timer = new TimeSpan(0, 0, 8);
            m_PreviousTimer = m_Timer;
            m_InstructionsTimer = m_Timer - new TimeSpan(0, 0, 3);
            m_ShowTimer = m_InstructionsTimer - new TimeSpan(0, 0, 2);
            m_ShowFlag = false;
            // The timer text stays hidden until every swap is done, and HandleCollision ignores
            // hits while it is hidden.
            m_TimerText.IsActive = false;
            m_Instructions.IsActive = true;
            m_InstructionsFlag = true;
            m_End = false;
            m_Fail = false;
            m_IsActive = true;
            m_SwitchFlag = false;
            // Starts true so that the first switching frame picks a pair.
            m_NewSwitchFlag = true;
            m_EndTime = TimeSpan.MinValue;

            // Count
            m_Count = 3 + round / 10;
            // Grows by 0.3 per round and reaches the cap of 7 at round 20.
            m_Speed = 1 + 0.3f * round;
            if (m_Speed > 7)
            {
                m_Speed = 7;
            }

            // Colors
            Random random = new Random();

            m_TargetModel = m_ModelList[random.Next(m_ModelList.Count)];
            Model normalColor = m_ModelList[random.Next(m_ModelList.Count)];
            // Draws again until the other objects' model differs from the target's, so only the
            // chosen object carries the target.
            while (normalColor == m_TargetModel)
            {
                normalColor = m_ModelList[random.Next(m_ModelList.Count)];
            }

            // Index of the object that gets the target model; only 0, 1 or 2 can be drawn.
            int white = random.Next(3);

            m_OriginalObjectList.Clear();
            
            // Model
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false;
                // Places object i at x = -50 + 50i, so three objects sit at -50, 0 and 50.
                m_ObjectList[i].Move(new Vector3(-50 + 50 * i, 0, 0) - m_ObjectList[i].Position);
                if (i == white)
                {
                    m_ObjectList[i].ModelData = m_TargetModel;
                }
                else
                {
                    m_ObjectList[i].ModelData = normalColor;
                }
                // Each clone keeps the model assigned here. Because m_OriginalObjectList[i] stays
                // paired with m_ObjectList[i] while swaps move the object, the reveal follows the
                // object.
                m_OriginalObjectList.Add(m_ObjectList[i].CloneObject());
            }
        } // Init

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="deltaTime">Delta time</param>
        public void Update(TimeSpan deltaTime)
        {
            m_PreviousTimer = m_Timer;

            // Pausing during swaps keeps the time left for shooting independent of the swap count
            // and speed.
            if (!m_SwitchFlag)
            {
                m_Timer -= deltaTime;
            }

            // The display updates only until an end is scheduled, so it freezes at the moment of a
            // correct hit.
            if (m_EndTime == TimeSpan.MinValue)
            {
                string timeString = m_Timer.Seconds + ":" +
                    m_Timer.Milliseconds.ToString().PadLeft(3, '0');
                m_TimerText.TextString = timeString;
            }

            if (m_IsActive && m_TimerText.IsActive && m_Timer.Seconds != m_PreviousTimer.Seconds)
            {
                m_Sound.Play("Timer");
            }

            // Instructions
            if (m_InstructionsFlag && m_Timer < m_InstructionsTimer)
            {
                m_Instructions.IsActive = false;
                m_InstructionsFlag = false;
                // Runs once: hides the instructions and shows the objects with their real models
                // for the showing phase.
                m_ShowFlag = true;
                for (int i = 0; i < m_ObjectList.Count; i++)
                {
                    m_ObjectList[i].IsActive = true;
                }
            }

            // Once the two-second showing is over, covers every object with the white disk and
            // starts switching; clearing m_ShowFlag keeps this to one run.
            if (m_ShowFlag && m_Timer < m_ShowTimer)
            {
                m_ShowFlag = false;
                m_SwitchFlag = true;
                for (int i = 0; i < m_ObjectList.Count; i++)
                {
                    m_ObjectList[i].ModelData = m_ModelDictionary["WhiteDisk"];
                }
            }

            // Stop switching
            if (m_Count == 0)
            {
                m_SwitchFlag = false;
                m_TimerText.IsActive = true;
            }

            // Switching
            if (m_SwitchFlag)
            {
                // New switch
                if (m_NewSwitchFlag)
                {
                    // Picks two distinct objects, drawing the second again until it differs from
                    // the first.
                    Random rnd = new Random();
                    m_FirstSwitchObject = m_ObjectList[rnd.Next(m_ObjectList.Count)];
                    m_SecondSwitchObject = m_ObjectList[rnd.Next(m_ObjectList.Count)];
                    while (m_FirstSwitchObject == m_SecondSwitchObject)
                    {
                        m_SecondSwitchObject = m_ObjectList[rnd.Next(m_ObjectList.Count)];
                    }

                    // Orders the pair so the first is on the left. SwitchObjects sends that one
                    // right and the other left, and the completion test below relies on this
                    // order.
                    if (m_FirstSwitchObject.PositionX > m_SecondSwitchObject.PositionX)
                    {
                        Object temp = m_FirstSwitchObject;
                        m_FirstSwitchObject = m_SecondSwitchObject;
                        m_SecondSwitchObject = temp;
                    }

                    SwitchObjects(m_FirstSwitchObject, m_SecondSwitchObject);

                    m_NewSwitchFlag = false;
                }

                // Switching is done
                if (m_FirstSwitchObject.PositionX >= m_SecondObjectPosition.X)
                {
                    m_FirstSwitchObject.PhysicsData.VelocityDirection = Vector3.Zero;
                    m_SecondSwitchObject.PhysicsData.VelocityDirection = Vector3.Zero;

                    m_FirstSwitchObject.Move(m_SecondObjectPosition - m_FirstSwitchObject.Position);
                    m_SecondSwitchObject.Move(m_FirstObjectPosition - m_SecondSwitchObject.Position);

                    m_NewSwitchFlag = true;
                    // Counts the swaps left; the check above the switching block stops switching
                    // at 0.
                    m_Count--;
                }
            }

            // End
            if (m_Timer < TimeSpan.Zero && m_EndTime == TimeSpan.MinValue)
            {
                // Timeout: the round fails, the end is set two seconds on, and every object gets
                // its original model back, which shows where the target was.
                m_Fail = true;
                m_IsActive = false;
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
                m_TimerText.TextString = "0:000";

                for (int i = 0; i < m_ObjectList.Count; i++)
                {
                    m_ObjectList[i].ModelData = m_OriginalObjectList[i].ModelData;
                }
            }
            // The countdown keeps running, so End() turns true once it passes m_EndTime; while the
            // sentinel is still set, this never holds.
            if (m_Timer <= m_EndTime)
            {
                m_End = true;
            }
        } // Update

        /// <summary>
        /// Handle collision
        /// </summary>
        /// <param name="bullet">Bullet</param>
        /// <param name="obj">Object</param>
        public void HandleCollision(Object bullet, Object obj)
        {
            // Hits count only after the swaps, when the timer text is shown, and only until a
            // result is decided; both early returns leave the bullet untouched.
            if (!m_TimerText.IsActive)
            {
                return;
            }

            if (!m_IsActive)
            {
                return;
            }

            int index = 0;

            // Finds the struck object by reference; its index also selects its clone in
            // m_OriginalObjectList.
            for (; index < m_ObjectList.Count; index++)
            {
                if (obj == m_ObjectList[index])
                {
                    break;
                }
            }

            // Reveals the struck object's real model on both right and wrong hits.
            m_ObjectList[index].ModelData = m_OriginalObjectList[index].ModelData;

            if (m_OriginalObjectList[index].ModelData == m_TargetModel)
            {
                // A correct hit schedules the end two seconds on and adds the remaining countdown
                // to the stats; it also keeps the timeout branch from marking a failure later.
                m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
                m_Stats.TargetsHit++;
                m_Stats.LeftoverTime += m_Timer;
                m_IsActive = false;

                m_Sound.Play("Success");
            }
            else
            {
                // A wrong hit only raises the fail flag and counts the miss; the round continues,
                // so another object can still be shot.
                m_Fail = true;
                m_Stats.FailedTargetsHit++;
                m_Sound.Play("Fail");
            }

            bullet.IsActive = false;
        } // HandleCollision
        
        /// <summary>
        /// Shutdown
        /// </summary>
        public void Shutdown()
        {
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                m_ObjectList[i].IsActive = false;
            }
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
        /// Is active?
        /// </summary>
        public bool IsActive { get { return m_IsActive; } }
        
        /// <summary>
        /// Get Timer
        /// </summary>
        public TimeSpan Timer { get { return m_Timer; } }

        // Switch two object
        private void SwitchObjects(Object firstObject, Object secondObject)
        {
            // Records both start positions for Update's completion test and final snap; with equal
            // and opposite speeds the objects meet midway and cross.
            m_FirstObjectPosition = firstObject.Position;
            m_SecondObjectPosition = secondObject.Position;

            firstObject.PhysicsData.VelocityDirection = new Vector3(m_Speed, 0, 0);
            secondObject.PhysicsData.VelocityDirection = new Vector3(-m_Speed, 0, 0);
        } // SwitchObjects
    } // SwitchingEvent
} // namespace
