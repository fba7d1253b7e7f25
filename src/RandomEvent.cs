/*
 * Wraps a color, a number and a letter event behind one IEvent, picks one at random in Init and
 * forwards every later call to it. All three are built from the same target, goal, models, texts,
 * sound and statistics, so the chosen event drives those shared objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
   internal class RandomEvent : IEvent
   {
      //  Memebers
      private List<IEvent> m_EventList;
      private IEvent m_CurrentEvent;


      //  Constructor
      public RandomEvent( Object targetObject, Object goalObject, Dictionary<String, Model> modelDictionary, Text instructions, Text timerText, Sound sound, Statistics stats )
      {
         m_EventList = new List<IEvent>();
         m_EventList.Add( new RandomColorEvent( targetObject, goalObject, modelDictionary, instructions, timerText, sound, stats ) );
         m_EventList.Add( new RandomNumberEvent( targetObject, goalObject, modelDictionary, instructions, timerText, sound, stats ) );
         m_EventList.Add( new RandomLetterEvent( targetObject, goalObject, modelDictionary, instructions, timerText, sound, stats ) );
      }


      //  Methods
      public void Init(int round)
      {
         Random rand = new Random();
         // Uses a new Random on each call. Each of the three events is equally likely, and the
         // same one can be picked in consecutive rounds. Every other member goes through
         // m_CurrentEvent, so Init must come first.
         m_CurrentEvent = m_EventList[rand.Next(m_EventList.Count)];
         m_CurrentEvent.Init(round);
      }


      public void Update( TimeSpan deltaTime )
      {
         m_CurrentEvent.Update( deltaTime );
      }


      public void HandleCollision( Object bullet, Object obj )
      {
         m_CurrentEvent.HandleCollision( bullet, obj );
      }


      public void Shutdown()
      {
         m_CurrentEvent.Shutdown();
      }


      public bool End()
      {
         return m_CurrentEvent.End();
      }


      public bool Fail()
      {
         return m_CurrentEvent.Fail();
      }


      public void ResetFail()
      {
         m_CurrentEvent.ResetFail();
      }


      public bool IsActive
      {
         get { return m_CurrentEvent.IsActive; }
      }


      public TimeSpan Timer
      {
         get { return m_CurrentEvent.Timer; }
      }
   }
}
