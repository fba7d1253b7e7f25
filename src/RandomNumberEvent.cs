/*
 * Runs one timed round in which a target at the origin cycles through five numbered disk models
 * while a goal model shows the number to shoot. Init shuffles the five models into a fixed cycle,
 * sizes the timers from the round number and shows the instructions. Update counts down, hides the
 * instructions after three seconds, swaps the target's model at a shrinking interval and handles
 * time-out. A hit on the goal's model is a success and any other hit is a failure; success or
 * time-out makes End report true two seconds later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
   internal class RandomNumberEvent : IEvent
   {
      //  Members
      private TimeSpan m_Timer;
      private TimeSpan m_PreviousTimer;
      private bool m_End;
      private bool m_Fail;
      private bool m_IsActive;

      private TimeSpan m_EndTime;
      private TimeSpan m_ChangeTimer;
      private TimeSpan m_ChangeIncrement;
      private Object m_TargetObject;
      private Object m_GoalObject;
      private Dictionary<String, Model> m_ModelDictionary;
      private List<Model> m_ModelList;
      private List<Model> m_NextModel;
      private int m_NextModelIndex;
      private Text m_Instructions;
      private bool m_InstructionsFlag;
      private TimeSpan m_InstructionsTimer;
      private Text m_TimerText;
      private Sound m_Sound;
      private Statistics m_Stats;


      //  Constructor
      public RandomNumberEvent( Object targetObject, Object goalObject, Dictionary<String, Model> modelDictionary, Text instructions, Text timerText, Sound sound, Statistics stats )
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


      //  Methods
      public void Init(int round)
      {
         // Round length drops by 50 ms per round, with a six-second floor. Round 10 gives 7.5 s.
         // Round 41 gives 5.95 s, whose Seconds part is 5, so it becomes 6 s.
         m_Timer = new TimeSpan(0, 0, 8) - new TimeSpan(0, 0, 0, 0, 50 * round); 
         if ( m_Timer.Seconds < 6 )
         {
            m_Timer = new TimeSpan(0, 0, 6);
         }
         m_PreviousTimer = m_Timer;
         m_InstructionsTimer = m_Timer - new TimeSpan( 0, 0, 3 );
         // The swap interval also drops by 50 ms per round: round 4 gives 800 ms, and from round
         // 10 on it stays at the 500 ms floor.
         m_ChangeIncrement = new TimeSpan(0, 0, 1) - new TimeSpan(0, 0, 0, 0, 50 * round); 
         if ( m_ChangeIncrement < new TimeSpan( 0, 0, 0, 0, 500 ) )
         {
            m_ChangeIncrement = new TimeSpan(0, 0, 0, 0, 500);
         }
         m_ChangeTimer = m_InstructionsTimer - m_ChangeIncrement;
         // MinValue means no end has been scheduled yet; time-out in Update or a success in
         // HandleCollision replaces it.
         m_EndTime = TimeSpan.MinValue;
         m_End = false;
         m_Fail = false;
         m_IsActive = true;
         m_InstructionsFlag = true;
         m_NextModelIndex = 0;
         m_ModelList.Clear();
         m_ModelList.Add(m_ModelDictionary["OneDisk"]);
         m_ModelList.Add(m_ModelDictionary["TwoDisk"]);
         m_ModelList.Add(m_ModelDictionary["ThreeDisk"]);
         m_ModelList.Add(m_ModelDictionary["FourDisk"]);
         m_ModelList.Add(m_ModelDictionary["FiveDisk"]);

         // randomize list of models
         m_NextModel.Clear();
         Random rand = new Random();
         // Draws the five models in random order into m_NextModel, which GetNextNumberModel then
         // cycles through.
         while ( m_ModelList.Count != 0 )
         {
            Model model = m_ModelList[ rand.Next(m_ModelList.Count) ];
            m_NextModel.Add(model);
            m_ModelList.Remove(model);
         }

         // Move takes an offset, so subtracting the current position puts the target at the
         // origin.
         m_TargetObject.Move( Vector3.Zero - m_TargetObject.Position );
         m_TargetObject.Scale = new Vector3(0.5f, 0.5f, 0.5f);
         m_TargetObject.ModelData = GetNextNumberModel();
         m_TargetObject.IsActive = false;
         m_GoalObject.Scale = new Vector3(0.1f, 0.1f, 0.1f);
         m_GoalObject.Position = new Vector3(7, 0, -40f);
         // The goal can be any of the five models, including the one the target currently shows.
         m_GoalObject.ModelData = m_NextModel[rand.Next(m_NextModel.Count)];
         m_GoalObject.IsActive = true;

         m_Instructions.IsActive = true;
      }


      public void Update( TimeSpan deltaTime )
      {
         m_PreviousTimer = m_Timer;
         m_Timer -= deltaTime; 

         // Shows whole seconds and zero-padded milliseconds, so 5.042 s reads 5:042; the text
         // stops updating once an end is scheduled.
         if ( m_EndTime == TimeSpan.MinValue )
         {
            String s = m_Timer.Seconds + ":" + m_Timer.Milliseconds.ToString().PadLeft(3, '0');
            m_TimerText.TextString = s;
         }

         // sound
         if ( m_IsActive && m_TimerText.IsActive && m_Timer.Seconds != m_PreviousTimer.Seconds )
         {
            // Ticks each time the Seconds part changes, but only while the round runs and the
            // timer text is visible.
            m_Sound.Play("Timer");
         }

         // instructions
         if ( m_InstructionsFlag && m_Timer < m_InstructionsTimer )
         {
            m_Instructions.IsActive = false;
            m_TargetObject.IsActive = true;
            m_InstructionsFlag = false;
            m_TimerText.IsActive = true;
            m_GoalObject.Position = new Vector3(-22, 15, -50f);
         }

         // shuffle numbers
         if ( m_Timer < m_ChangeTimer )
         {
            // Swaps at most once per Update; the loop steps through the cycle until the model
            // differs from the one on screen.
            Model model = GetNextNumberModel();
            while ( model == m_TargetObject.ModelData )
            {
               model = GetNextNumberModel();
            }
            m_TargetObject.ModelData = model;
            m_ChangeTimer -= m_ChangeIncrement;
         }

         // end
         if ( m_Timer < TimeSpan.Zero && m_EndTime == TimeSpan.MinValue )
         {
            m_Fail = true;
            m_IsActive = false;
            m_TimerText.IsActive = false;
            m_TargetObject.IsActive = false;
            m_GoalObject.IsActive = false;
            // Schedules the end two seconds after the time-out; the MinValue check keeps this
            // block from running twice.
            m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
            m_TimerText.TextString = "0:000";
         }

         if ( m_Timer <= m_EndTime )
         {
            m_End = true;
         }
      }


      public void HandleCollision( Object bullet, Object obj )
      {
         // Success is judged by model, not by object: a hit on anything that currently shares the
         // goal's model counts, including the target.
         if ( obj.ModelData == m_GoalObject.ModelData )
         {
            m_TargetObject.IsActive = false;
            m_GoalObject.IsActive = false;
            m_IsActive = false;
            m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
            m_Stats.TargetsHit = m_Stats.TargetsHit + 1;
            m_Stats.LeftoverTime = m_Stats.LeftoverTime + m_Timer;
            m_Sound.Play("Hit");
            m_Sound.Play("Success");
         }
         else
         {
            // A wrong hit only raises the fail flag; the round keeps running, and ResetFail clears
            // the flag.
            m_Fail = true;
            m_Stats.FailedTargetsHit = m_Stats.FailedTargetsHit + 1;
            m_Sound.Play("Fail");
         }
         m_Stats.ShotsHit = m_Stats.ShotsHit + 1;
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


      private Model GetNextNumberModel()
      {
         // The index is advanced before use and wraps after the last entry, so with five models
         // the calls return 1, 2, 3, 4, 0, 1 and so on.
         ++m_NextModelIndex;
         if ( m_NextModelIndex >= m_NextModel.Count )
         {
            m_NextModelIndex = 0;
         }
         return m_NextModel[ m_NextModelIndex ];
      }


      public bool IsActive
      {
         get { return m_IsActive; }
      }
   }
}
