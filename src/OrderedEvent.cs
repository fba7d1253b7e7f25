/*
 * Picks a numbers round or a letters round at random on each Init and forwards every other call to
 * the chosen one. Both rounds share the same targets, texts, sound and statistics. Init must run
 * before any other member, because until then there is no current event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    class OrderedEvent : IEvent
    {
        // Load this manager of numbers and letters with a list of the objects that are managed for collision by main thread.
        private List<IEvent> m_EventList;
        private IEvent m_CurrentEvent;

        public OrderedEvent(List<Object> objectList, Dictionary<string, Model> modelDictionary, Text instructions, Text timerText, Sound sound, Statistics stats)
        {
            m_EventList = new List<IEvent>();
            // Both sub-event constructors require exactly five objects, so a list of any other
            // size throws here.
            m_EventList.Add(new OrderedNumbersEvent(objectList, modelDictionary, instructions, timerText, sound, stats));
            m_EventList.Add(new OrderedLettersEvent(objectList, modelDictionary, instructions, timerText, sound, stats));
        }

        public void Init(int round)
        {
            Random r = new Random();
            // Next's upper bound is exclusive, so this picks index 0 or 1 with a fresh Random each
            // round.
            m_CurrentEvent = m_EventList[r.Next(m_EventList.Count)];
            m_CurrentEvent.Init(round);
        }

        public void Update(TimeSpan deltaTime)
        {
            m_CurrentEvent.Update(deltaTime);
        }

        public void HandleCollision(Object bullet, Object obj)
        {
            m_CurrentEvent.HandleCollision(bullet, obj);
        }

        public void Shutdown()
        {
            m_CurrentEvent.Shutdown();
        }

        public bool End() // event end
        {
            return m_CurrentEvent.End();
        }

        public bool Fail() { return m_CurrentEvent.Fail(); }
        public void ResetFail() { m_CurrentEvent.ResetFail(); }
        public bool IsActive { get { return m_CurrentEvent.IsActive; } }

        public TimeSpan Timer { get { return m_CurrentEvent.Timer; } }
        
    }
}
