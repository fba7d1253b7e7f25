/*
 * Contract for a timed round event: Init starts a round, Update advances it by elapsed time, and
 * End, Fail and IsActive report where it stands.
 */
using System;

namespace Shooting_Range
{
   internal interface IEvent
   {
      void Init( int round );
      void Update( TimeSpan deltaTime );
      void HandleCollision( Object bullet, Object obj );
      void Shutdown();

      bool End();
      bool Fail();
      void ResetFail();
      bool IsActive
      {
         get;
      }

      TimeSpan Timer
      {
         get;
      }
   }
}
