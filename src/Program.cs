using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Shooting_Range
{
#if WINDOWS || XBOX || DESKTOPGL
   static class Program
   {
      /// The main entry point for the application.
      static void Main( string[] args )
      {
         using ( Game1 game = new Game1() )
         {
            game.Run();
         }
      }
   }
#endif
}
