/*
 * Small enumerations numbered from zero, covering object kinds, the screens of the game and its
 * two play modes.
 */
namespace Shooting_Range
{
   internal enum ObjectType : int
   {
      TARGET = 0,
      BULLET,
      RANGE,
      GUN
   }


   internal enum GameState : int
   {
      MENU = 0,
      GAME,
      STATS,
      CREDITS
   }


   internal enum GameType : int
   {
      TARGETS = 0,
      LOGIC
   }
}
