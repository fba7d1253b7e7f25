#region File Description
////////////////////////////////////////////////////////////////
// File: Game1.cs
// Purpose: Initilizes our game and the overall game flow
////////////////////////////////////////////////////////////////
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Shooting_Range
{
    #region Game1 
    ////////////////////////////////////////////////////////////////
	// Summary: Egnar 85521C Game Class
	////////////////////////////////////////////////////////////////
    #endregion
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Members
        /// <summary>
        /// Owns the graphics, sound and state data this class drives; created in the constructor so
        /// Initialize can reach its graphics device.
        /// </summary>
        GameFunctions gameFunctions;

        /// <summary>
        /// Public so other classes can detect fresh clicks and key presses; these hold last frame's
        /// input until Update refreshes them after all handling.
        /// </summary>
        public KeyboardState previousKeyboardState;
        public MouseState previousMouseState;
        GamePadState previousGamePadState;
        #endregion

        #region Constructors/Destructor(Game1, ~Game1)
        ////////////////////////////////////////////////////////////////
        // Name: Game1 Constructor
        // Inputs: NONE
        // Outputs: NONE
        // Returns: NONE
        ////////////////////////////////////////////////////////////////
        #endregion
        public Game1()
        {
            gameFunctions = new GameFunctions(this);
        }

        #region Private Methods
        ////////////////////////////////////////////////////////////////
        // Name: Initialize
        // Inputs: NONE
        // Outputs: NONE
        // Returns: NONE
        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        #endregion
        protected override void Initialize()
        {
            // Setup our Title
            this.Window.Title = "Egnar 85521C";

            // Centers the mouse on the screen
            Mouse.SetPosition(gameFunctions.Graphics.DeviceManager.GraphicsDevice.Viewport.Width / 2, gameFunctions.Graphics.DeviceManager.GraphicsDevice.Viewport.Height / 2);
            
            // Get States 
            previousMouseState = Mouse.GetState();
            // Seeding the states here means the first Update sees no edge and no mouse delta from
            // a stale default state.
            previousKeyboardState = Keyboard.GetState();
            previousGamePadState = GamePad.GetState(PlayerIndex.One);

            // Runs before base.Initialize, so game state is ready before the framework initializes
            // components and loads content.
            gameFunctions.Initialize();
            
            base.Initialize();
        }
        ////////////////////////////////////////////////////////////////
        // Name: LoadContent
        // Inputs: NONE
        // Outputs: NONE
        // Returns: NONE
        ////////////////////////////////////////////////////////////////
        #region LoadContent
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        #endregion
        protected override void LoadContent()
        {
            gameFunctions.LoadGraphicsContent();
        }
        ////////////////////////////////////////////////////////////////
        // Name: UnloadContent
        // Inputs: NONE
        // Outputs: NONE
        // Returns: NONE
        ////////////////////////////////////////////////////////////////
        #region UnloadContent
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        #endregion
        protected override void UnloadContent()
        {
            // Content is unloaded before sound shuts down.
            gameFunctions.Graphics.Content.Unload();
            gameFunctions.Sounds.Shutdown();
        }
        ////////////////////////////////////////////////////////////////
        // Name: Update
        // Inputs: GameTime gameTime
        // Outputs: NONE
        // Returns: NONE
        ////////////////////////////////////////////////////////////////
        #region Update
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        #endregion
        protected override void Update(GameTime gameTime)
        {
            // Input is handled before the game update, against the previous states, so a press is
            // seen on exactly one frame.
            UpdateInput(gameTime.ElapsedGameTime);
            gameFunctions.Update(gameTime.ElapsedGameTime);
            // Saved after both input and game update, so Button.Update inside gameFunctions.Update
            // still compares against last frame's mouse.
            previousKeyboardState = Keyboard.GetState();
            previousMouseState = Mouse.GetState();
            previousGamePadState = GamePad.GetState(PlayerIndex.One);
            base.Update(gameTime);
        }

        ////////////////////////////////////////////////////////////////
        // Name: UpdateInput
        // Inputs: TimeSpan deltaTime
        // Outputs: NONE
        // Returns: NONE
        ////////////////////////////////////////////////////////////////
        #region UpdateInput
        /// <summary>
        /// Update function that checks for input from user
        /// </summary>
        /// <param name="deltaTime">Time between last update.</param>
        #endregion
        private void UpdateInput(TimeSpan deltaTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();
            MouseState mouseState = Mouse.GetState();
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);

            // Escape and the gamepad Back button fire on the press edge only, so holding either
            // does not step back through several screens.
            if ((previousGamePadState.Buttons.Back == ButtonState.Released && gamePadState.Buttons.Back ==
                ButtonState.Pressed) || (previousKeyboardState.IsKeyUp(Keys.Escape) && keyboardState.IsKeyDown(Keys.Escape)) )
            {
                // Escape steps back one screen: game to stats, stats or credits to menu, and exits
                // only from the menu.
                switch( gameFunctions.State ) {
                    case GameState.GAME:
                        gameFunctions.ShutdownGameState();
                        gameFunctions.InitStatsState();
                        break;
                    case GameState.STATS:
                        gameFunctions.ShutdownStatsState();
                        gameFunctions.InitMenuState();
                        break;
                    case GameState.CREDITS:
                        gameFunctions.ShutdownCreditsState();
                        gameFunctions.InitMenuState();
                        break;
                    case GameState.MENU:
                        Exit();
                        break;
                }
            }
            if (previousMouseState.LeftButton == ButtonState.Released && mouseState.LeftButton == ButtonState.Pressed)
            {
                switch (gameFunctions.State)
                {
                    case GameState.MENU: break;
                    case GameState.GAME:
                        // Shots are only allowed while FailTimer is at TimeSpan.MinValue; any
                        // other value blocks firing.
                        if (gameFunctions.FailTimer == TimeSpan.MinValue)
                            gameFunctions.SpawnBullet();
                        break;
                    case GameState.STATS: break;
                    case GameState.CREDITS: break;
                }
            }
            // The camera turns by the mouse delta; Y is inverted because screen Y grows downward
            // while look-up should raise the target.
            if (previousMouseState.X != mouseState.X || previousMouseState.Y != mouseState.Y)
            {
                gameFunctions.Graphics.CameraData.LookAtPositionX += mouseState.X - previousMouseState.X;
                gameFunctions.Graphics.CameraData.LookAtPositionY += previousMouseState.Y - mouseState.Y;
                // In a round the cursor sprite stays put and only the camera turns; on other
                // screens it follows the mouse.
                if (gameFunctions.State != GameState.GAME)
                {
                    gameFunctions.CursorSprite.PositionX = mouseState.X;
                    gameFunctions.CursorSprite.PositionY = mouseState.Y;
                }
            }
        }
        ////////////////////////////////////////////////////////////////
        // Name: Draw
        // Inputs: GameTime gameTime
        // Outputs: NONE
        // Returns: NONE
        ////////////////////////////////////////////////////////////////
        #region Draw
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        #endregion
        protected override void Draw(GameTime gameTime)
        {
            // Clearing first, then drawing the game, then base.Draw lets components draw on top.
            gameFunctions.Graphics.DeviceManager.GraphicsDevice.Clear(Color.Black);

            gameFunctions.Draw();

            base.Draw(gameTime);
        }
    }
}
