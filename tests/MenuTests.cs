/*
 * Drives the menu, credits and stats pages with mouse, keyboard and gamepad input, and checks
 * which sprites and buttons are shown and where. Each page hides the other pages' buttons and
 * moves shared ones such as the exit and menu buttons. Going back to the menu must put them where
 * they were. Escape steps back one page, and on the menu it quits.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Shooting_Range.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Hovering puts the cursor sprite on the pointer and swaps the button's texture, and
        /// moving away swaps it back. A click on the logic button starts a logic game.
        /// </summary>
        [Fact]
        public void CursorFollowsAndHoveredButtonClicks()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                Sprite logic = f.LogicButton.ButtonSprite;

                run.Hover(logic.PositionX, logic.PositionY);
                Assert.Equal(logic.PositionX, f.CursorSprite.PositionX);
                Assert.Equal(logic.PositionY, f.CursorSprite.PositionY);
                Assert.Same(f.LogicButton.MouseOverTexture, f.LogicButton.CurrentTexture);

                run.Hover(10, 10);
                Assert.Same(f.LogicButton.MouseOffTexture, f.LogicButton.CurrentTexture);

                run.Click(logic.PositionX, logic.PositionY);
                Assert.Equal(GameState.GAME, f.State);
                Assert.Equal(GameType.LOGIC, f.GameMode);
                Assert.False(f.TitlePageSprite.IsActive);
            }
        }

        [Fact]
        public void CreditsShowAndMenuReturns()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                int exitY = f.ExitButton.ButtonSprite.PositionY;

                run.Click(f.CreditsButton);
                Assert.Equal(GameState.CREDITS, f.State);
                Assert.True(f.CreditsText.IsActive && f.StatsBackgroundSprite.IsActive && f.MenuButton.IsActive);
                Assert.False(f.TitlePageSprite.IsActive || f.CreditsButton.IsActive || f.ExitButton.IsActive);
                // The menu button sits against the right edge of the 800-wide screen with a
                // 20-pixel margin, measured from its centre. A 200-wide button would sit at 800 −
                // 100 − 20 = 680.
                Assert.Equal(800 - f.MenuButton.ButtonSprite.Width / 2 - 20, f.MenuButton.ButtonSprite.PositionX);

                run.Click(f.MenuButton);
                Assert.Equal(GameState.MENU, f.State);
                Assert.False(f.CreditsText.IsActive || f.MenuButton.IsActive);
                Assert.True(f.TitlePageSprite.IsActive && f.TargetButton.IsActive && f.CreditsButton.IsActive);
                // Returning to the menu must put the exit button back where it started.
                Assert.Equal(exitY, f.ExitButton.ButtonSprite.PositionY);
            }
        }

        [Fact]
        public void StatsPageAfterAGameAndEscapeStepsBack()
        {
            using (GameRun run = new GameRun())
            {
                GameFunctions f = run.Functions;
                int exitY = f.ExitButton.ButtonSprite.PositionY;

                run.Click(f.TargetButton);
                Assert.Equal(GameState.GAME, f.State);

                run.Press(Keys.Escape);
                Assert.Equal(GameState.STATS, f.State);
                Assert.True(f.StatsTitle.IsActive && f.StatsText.IsActive && f.StatsBackgroundSprite.IsActive);
                Assert.Equal("Game Statistics", f.StatsTitle.TextString);
                Assert.StartsWith("Score: 0\n", f.StatsText.TextString);
                Assert.EndsWith("Accuracy: 0%", f.StatsText.TextString);
                Assert.True(f.MenuButton.IsActive && f.ExitButton.IsActive);
                // The exit button sits 10 pixels above the bottom of the 600-high screen, with the
                // menu button above it.
                Assert.Equal(600 - f.ExitButton.ButtonSprite.Height - 10, f.ExitButton.ButtonSprite.PositionY);
                Assert.True(f.MenuButton.ButtonSprite.PositionY < f.ExitButton.ButtonSprite.PositionY);

                run.Press(Keys.Escape);
                Assert.Equal(GameState.MENU, f.State);
                Assert.False(f.StatsText.IsActive || f.MenuButton.IsActive);
                Assert.Equal(exitY, f.ExitButton.ButtonSprite.PositionY);

                run.Click(f.CreditsButton);
                run.Press(Keys.Escape);
                Assert.Equal(GameState.MENU, f.State);
                Assert.False(f.CreditsText.IsActive);

                // The gamepad's Back button steps back once however many frames it is held.
                run.Click(f.TargetButton);
                // Held for five frames, Back must act once, going from the game to stats and not
                // on to the menu.
                run.HoldBack(5);
                Assert.Equal(GameState.STATS, f.State);
            }
        }

        [Fact]
        public void EscapeOnTheMenuAndTheExitButtonQuit()
        {
            using (GameRun run = new GameRun())
            {
                bool exiting = false;
                run.Game.Exiting += (sender, args) => exiting = true;
                run.Press(Keys.Escape);
                // Escape on the menu raises the game's Exiting event.
                Assert.True(exiting);
            }
            using (GameRun run = new GameRun())
            {
                bool exiting = false;
                run.Game.Exiting += (sender, args) => exiting = true;
                run.Click(run.Functions.ExitButton);
                Assert.True(exiting);
            }
        }
    }
}
