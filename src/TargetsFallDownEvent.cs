/*
 * Runs a four-second round that drops the objects in the shared list one after another from above
 * the range and counts hits and misses in the statistics. Update releases the objects,
 * HandleCollision scores each hit, and Shutdown counts whatever is still active as not hit. This
 * event never reports failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;


namespace Shooting_Range
{
   internal class TargetsFallDownEvent : IEvent
   {
      //  Members
      private TimeSpan m_Timer;
      private TimeSpan m_PreviousTime;
      private bool m_End;
      private bool m_IsActive;
      List<Object> m_ObjectList;
      private int m_Count;
      private Sound m_Sound;
      private Statistics m_Stats;


      //  Constructor
      public TargetsFallDownEvent( List<Object> objectList, Sound sound, Statistics stats )
      {
         m_ObjectList = objectList;
         m_Sound = sound;
         m_Stats = stats;
      }


      //  Methods
      public void Init( int round )
      {
         m_Timer = new TimeSpan(0, 0, 4);
         m_End = false;
         m_IsActive = true;
         m_Count = 0;
         // Every object in the list counts as a target, even one that is never released before
         // time runs out.
         m_Stats.TotalTargets = m_Stats.TotalTargets + m_ObjectList.Count;

         for ( int index = 0; index < m_ObjectList.Count; index++ )
         {
            m_ObjectList[index].IsActive = false;
            // Places the objects 35 units apart at height 100: index 0 at x = -75, index 4 at x =
            // 65.
            m_ObjectList[index].Move( new Vector3( -75 + 35*index, 100, 0) - m_ObjectList[index].Position );
            m_ObjectList[index].PhysicsData.VelocityDirection = new Vector3( 0, -7, 0 );
            m_ObjectList[index].PhysicsData.Gravity = -0.2f;
         }
      }


      public void Update( TimeSpan deltaTime )
      {
         m_PreviousTime = m_Timer;
         m_Timer -= deltaTime;

         if ( m_Timer < TimeSpan.Zero )
         {
            m_End = true;
            m_IsActive = false;
            return;
         }

         if ( m_Count < m_ObjectList.Count )
         {
            // Fires when the timer crosses a whole or half second, starting on the first Update
            // that moves the timer. One object therefore drops about every 0.5 s, at most one per
            // frame and at most eight in four seconds.
            if ( m_Timer.Seconds != m_PreviousTime.Seconds || 
               ( m_Timer.Milliseconds < 500 && m_PreviousTime.Milliseconds >= 500 ) )
            {
               m_ObjectList[m_Count].IsActive = true;
               ++m_Count;
            }
         }
      }


      public void HandleCollision( Object bullet, Object obj )
      {
         bullet.IsActive = false;
         obj.IsActive = false;
         m_Stats.TargetsHit = m_Stats.TargetsHit + 1;
         m_Stats.ShotsHit = m_Stats.ShotsHit + 1;
         m_Sound.Play("Hit");
      }


      public void Shutdown()
      {
         for ( int index = 0; index < m_ObjectList.Count; index++ )
         {
            if ( m_ObjectList[index].IsActive )
            {
               // Anything still active at shutdown was released and not shot, so it counts as a
               // miss.
               m_Stats.TargetsNotHit = m_Stats.TargetsNotHit + 1;
               m_ObjectList[index].IsActive = false;
            }
         }
      }


      public bool End()
      {
         return m_End;
      }


      public bool Fail()
      {
         return false;
      }


      public void ResetFail()
      {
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
