/*
 * After one frame the game stands at the menu with its four menu buttons shown, the menu button
 * hidden and 19 models loaded.
 */
using Xunit;

namespace Shooting_Range.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstFramesStandAtTheMenu()
        {
            using (GameRun run = new GameRun())
            {
                run.Frame();
                GameFunctions f = run.Functions;

                Assert.Equal(GameState.MENU, f.State);
                Assert.True(f.TitlePageSprite.IsActive);
                Assert.True(f.TargetButton.IsActive && f.LogicButton.IsActive && f.ExitButton.IsActive && f.CreditsButton.IsActive);
                Assert.False(f.MenuButton.IsActive);
                Assert.Equal(19, f.ModelDictionary.Count);
            }
        }
    }
}
