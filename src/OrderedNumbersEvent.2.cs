using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
   /// <summary>
   /// Player must shoot disks one to five in order before the timer runs out; any wrong disk sets
   /// the fail flag.
   /// </summary>
   internal class OrderedNumbersEvent : IEvent
   {
      //  Members
      private TimeSpan m_Timer;
      private TimeSpan m_PreviousTimer;
      private bool m_End;
      private bool m_Fail;
      private bool m_IsActive;
      private uint m_Count;

      private TimeSpan m_EndTime;

      private List<Object> m_ObjectList;
      private Dictionary<string, Model> m_ModelDictionary;
      private Text m_Instructions;
      private bool m_InstructionsFlag;
      private TimeSpan m_InstructionsTimer;
      private Text m_TimerText;
      private Sound m_Sound;
      private Statistics m_Stats;


      //  Constructor
      public OrderedNumbersEvent( List<Object> objectList, Dictionary<string,Model> modelDictionary, Text instructions, Text timerText, Sound sound, Statistics stats )
      {
         // The event indexes slots 0 to 4 directly and assigns one numbered model to each, so
         // exactly five objects are required.
         if ( objectList.Count != 5 )
         {
            throw new Exception("Error: Improperly sized list passed into OrderedNumbers event");
         }
         m_ObjectList = objectList;
         m_ModelDictionary = modelDictionary;
         m_Instructions = instructions;
         m_TimerText = timerText;
         m_Sound = sound;
         m_Stats = stats;
      }


      //  Methods
      public void Init( int round )
      {
         // Time limit shrinks 50 ms per round, from 8 s down to a 6 s floor. Round 10 gives 7.5 s;
         // round 40 gives 6 s. The check reads the Seconds component, so values like 5.9 s are
         // raised to 6 s.
         m_Timer = new TimeSpan(0, 0, 8) - new TimeSpan( 0, 0, 0, 0, 50 * round );
         if ( m_Timer.Seconds < 6 )
         {
            m_Timer = new TimeSpan(0, 0, 6);
         }
         m_PreviousTimer = m_Timer;
         // The first 3 s show instructions; disks appear and the countdown starts once the timer
         // drops below this mark.
         m_InstructionsTimer = m_Timer - new TimeSpan( 0, 0, 3 );
         m_End = false;
         m_Fail = false;
         m_IsActive = true;
         m_InstructionsFlag = true;
         m_EndTime = TimeSpan.MinValue;
         m_Count = 1;
         m_ObjectList[0].ModelData = m_ModelDictionary["OneDisk"];
         m_ObjectList[1].ModelData = m_ModelDictionary["TwoDisk"];
         m_ObjectList[2].ModelData = m_ModelDictionary["ThreeDisk"];
         m_ObjectList[3].ModelData = m_ModelDictionary["FourDisk"];
         m_ObjectList[4].ModelData = m_ModelDictionary["FiveDisk"];


         Random rand = new Random();
         for ( int index = 0; index < m_ObjectList.Count; index++ )
         {
            m_ObjectList[index].IsActive = false;
            // Subtracting the current position turns the absolute target into the relative offset
            // that Move expects; only X and Y are randomized, and Z keeps its value.
            m_ObjectList[index].Move( new Microsoft.Xna.Framework.Vector3(rand.Next(-80, 90), rand.Next(-20, 20), m_ObjectList[index].PositionZ) - m_ObjectList[index].Position );
         }

         m_Instructions.IsActive = true;
      }


      public void Update( TimeSpan deltaTime )
      {
         m_PreviousTimer = m_Timer;
         m_Timer -= deltaTime; 

         if ( m_EndTime == TimeSpan.MinValue )
         {
            String s = ((int)(m_Timer.Seconds)) + ":" + ((int)(m_Timer.Milliseconds)).ToString().PadLeft(3, '0');
            m_TimerText.TextString = s;
         }

         // sound
         if ( m_IsActive && m_TimerText.IsActive && m_Timer.Seconds != m_PreviousTimer.Seconds )
         {
            m_Sound.Play("Timer");
         }

         // instructions
         if ( m_InstructionsFlag && m_Timer < m_InstructionsTimer )
         {
            m_Instructions.IsActive = false;
            m_InstructionsFlag = false;
            m_TimerText.IsActive = true;
            for ( int index = 0; index < m_ObjectList.Count; index++ )
            {
               m_ObjectList[index].IsActive = true;
            }
         }

         if ( m_Timer < new TimeSpan(0, 0, 0) && m_EndTime == TimeSpan.MinValue )
         {
            m_Fail = true;
            m_IsActive = false;
            // The end is delayed 2 s after timeout or success so the result can be seen before
            // End() reports true.
            m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
            m_TimerText.TextString = "0:000";
            for ( int index = 0; index < m_ObjectList.Count; index++ )
            {
               m_ObjectList[index].IsActive = false;
            }
         }

         if ( m_Timer < m_EndTime )
         {
            m_End = true;
         }
      }


      public void HandleCollision( Object bullet, Object obj )
      {
         // m_Count is the next disk number expected; after five correct hits it reaches 6, and no
         // branch matches after that.
         if ( m_Count == 1 )
         {
            if ( obj.ModelData == m_ModelDictionary["OneDisk"] )
            {
               m_ObjectList[0].IsActive = false;
               ++m_Count;
               m_Stats.TargetsHit = m_Stats.TargetsHit + 1;
               m_Sound.Play("Hit");
            }
            else
            {
               m_Fail = true;
               m_Stats.FailedTargetsHit = m_Stats.FailedTargetsHit + 1;
               m_Sound.Play("Fail");
            }
         }
         else if ( m_Count == 2 )
         {
            if ( obj.ModelData == m_ModelDictionary["TwoDisk"] )
            {
               m_ObjectList[1].IsActive = false;
               ++m_Count;
               m_Stats.TargetsHit = m_Stats.TargetsHit + 1;
               m_Sound.Play("Hit");
            }
            else
            {
               m_Fail = true;
               m_Stats.FailedTargetsHit = m_Stats.FailedTargetsHit + 1;
               m_Sound.Play("Fail");
            }
         }
         else if ( m_Count == 3 )
         {
            if ( obj.ModelData == m_ModelDictionary["ThreeDisk"] )
            {
               m_ObjectList[2].IsActive = false;
               ++m_Count;
               m_Stats.TargetsHit = m_Stats.TargetsHit + 1;
               m_Sound.Play("Hit");
            }
            else
            {
               m_Fail = true;
               m_Stats.FailedTargetsHit = m_Stats.FailedTargetsHit + 1;
               m_Sound.Play("Fail");
            }
         }
         else if ( m_Count == 4 )
         {
            if ( obj.ModelData == m_ModelDictionary["FourDisk"] )
            {
               m_ObjectList[3].IsActive = false;
               ++m_Count;
               m_Stats.TargetsHit = m_Stats.TargetsHit + 1;
               m_Sound.Play("Hit");
            }
            else
            {
               m_Fail = true;
               m_Stats.FailedTargetsHit = m_Stats.FailedTargetsHit + 1;
               m_Sound.Play("Fail");
            }
         }
         else if ( m_Count == 5 )
         {
            if ( obj.ModelData == m_ModelDictionary["FiveDisk"] )
            {
               m_ObjectList[4].IsActive = false;
               ++m_Count;
               m_Stats.TargetsHit = m_Stats.TargetsHit + 1;
               // Only a full success adds the remaining time to the statistics.
               m_Stats.LeftoverTime = m_Stats.LeftoverTime + m_Timer;
               m_IsActive = false;
               m_EndTime = m_Timer - new TimeSpan(0, 0, 2);
               m_Sound.Play("Hit");
               m_Sound.Play("Success");
            }
            else
            {
               m_Fail = true;
               m_Stats.FailedTargetsHit = m_Stats.FailedTargetsHit + 1;
               m_Sound.Play("Fail");
            }
         }
         m_Stats.ShotsHit = m_Stats.ShotsHit + 1;

         bullet.IsActive = false;
      }


      public void Shutdown()
      {
         for ( int index = 0; index < m_ObjectList.Count; index++ )
         {
            m_ObjectList[index].IsActive = false;
         }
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


      public bool IsActive
      {
         get { return m_IsActive; }
      }
   }
}
