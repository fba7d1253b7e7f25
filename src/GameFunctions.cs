using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Shooting_Range
{
    class GameFunctions
    {
        GraphicsManager m_GraphicsManager;              // the graphics manager for the game
        Dictionary<string, Model> m_ModelDictionary;    // dictionary of models by name
        Sound m_Sound;                                  // the sound resource manager

        List<IEvent> m_EventList;                       // the list of events that can occur
        List<IEvent> m_TargetEventList;                 // the list of events that can occur (target mode)
        List<IEvent> m_LogicEventList;                  // the list of events that can occur (logic mode)
        IEvent m_CurrentEvent;                          // the current event that is occurring

        List<Object> m_BulletList;                      // the list of spawned bullets
        List<BulletRay> m_BulletRayList;                // the list of bullet rays for visual effects
        /// <summary>
        /// The byte wraps from 255 back to 0, so this index cycles through the 256-bullet pool
        /// built in LoadGraphicsContent without a bounds check. The oldest bullet is reused once
        /// all have been fired.
        /// </summary>
        byte m_BulletIndex;                             // the index of the next bullet to shoot
        /// <summary>
        /// This wraps at 256 like BulletIndex, matching the 256 bullet rays created beside the
        /// bullets. The two indices advance together in SpawnBullet.
        /// </summary>
        byte m_BulletRayIndex;                          // the index of the next bullet ray to shoot
        Object m_GunObject;                             // the view space gun object

        SpriteFont m_Font;                              // the game's font object
        Sprite m_CursorSprite;                          // the sprite of the cursor
        Sprite m_TitlePageSprite;                       // the title page sprite
        Sprite m_StatsBackgroundSprite;                 // the stats background sprite
        Button m_TargetButton;                          // the target mode button
        Button m_LogicButton;                           // the logic mode button
        Button m_ExitButton;                            // the exit button
        Button m_MenuButton;                            // the go to menu button
        Button m_CreditsButton;                         // the credits menu button
        List<Button> m_ButtonList;                      // the list of buttons

        /// <summary>
        /// TimeSpan.MinValue means no fail flash is running. Any other value is the time left
        /// before the failed round is cleared.
        /// </summary>
        TimeSpan m_FailTimer;                           // the time to flash red over wrong targets before moving on

        int m_Round;                                    // the round that the game is on
        GameState m_GameState;                          // the state of the game window
        GameType m_GameType;                            // the type of game being played
        Statistics m_Statistics;                        // a reference to the game statistics for UI
        Game1 m_Game;                                   // a refernece to the game class for exiting
        /// <summary>
        /// This is int.MaxValue when there is no round limit. Logic mode then ends only through a
        /// failed round.
        /// </summary>
        int m_MaxRounds;                                // the maximum number of rounds possible in the game
        Text m_StatsTitle;                              // the title for the stats page
        Text m_StatsText;                               // the game stats text
        Vector3 m_GunBarrelPosition;                    // the position of the end of the barrel

        Text m_CreditsText;                             // the credits text

        Random random;                                  // a random number generator
        
        /*
         * GameFunctions - used to create a class to initialize and manage the game 
         * Parameters: game - the main game object
         * Returns: none 
         */
        public GameFunctions(Game1 game)
        {
            // initialize the game's member variables
            m_Game = game;
            m_GraphicsManager = new GraphicsManager(game);
            m_ModelDictionary = new Dictionary<string, Model>();
            m_Sound = new Sound();

            m_TargetEventList = new List<IEvent>();
            m_LogicEventList = new List<IEvent>();

            m_BulletList = new List<Object>();
            m_BulletIndex = 0;
            m_BulletRayList = new List<BulletRay>();
            m_BulletRayIndex = 0;

            m_ButtonList = new List<Button>();

            // Start with no fail flash running.
            m_FailTimer = TimeSpan.MinValue;

            m_GameState = GameState.MENU;
            m_GameType = GameType.TARGETS;
            m_Statistics = new Statistics();

            // The value is replaced in InitGameState: 10 for target mode, int.MaxValue for logic
            // mode.
            m_MaxRounds = int.MaxValue;
            m_GunBarrelPosition = Vector3.Zero;
            random = new Random();
        }

        /*
         * Initialize - used to start initialization of the game systems
         * Parameters: none
         * Returns: none  
         */
        public void Initialize()
        {
            // start the game background music
            Sounds.Play("Background");
        }
        /*
         * LoadGraphicsContent - used to load resources required for game 
         * Parameters: none
         * Returns: none 
         */
        public void LoadGraphicsContent()
        {
            // load the target model
            ModelDictionary.Add("Target", Graphics.Content.Load<Model>(@"Content\Models\target"));
            // This template is never added to a render list. Only its clones, made below, are
            // drawn and tested.
            Object target = new Object(ModelDictionary["Target"], ObjectType.TARGET,
                        new Vector3(0.5f, 0.5f, 0.5f), new Vector3(90,0,0), 
                        Vector3.Zero, Vector3.Zero);

            // add the collision data for the target            
            target.AddCollisionData(new CirclePlane(new Plane(target.Position, target.Position + new Vector3(1, 0, 0),
                target.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(target.PositionX, target.PositionY), 15)));
            
            // load the gun model
            ModelDictionary.Add("Gun", Graphics.Content.Load<Model>(@"Content\Models\gun"));
            GunObject = new Object(ModelDictionary["Gun"], ObjectType.GUN, new Vector3(0.05f, 0.1f, 0.05f), new Vector3(80, 190, 0),
                                    new Vector3(1.5f, -1.5f, -5f));
            GunObject.IsActive = true;

            // add the gun to the list of view space objects and active
            Graphics.AddViewObject(GunObject);

            // add the range background
            ModelDictionary.Add("Range", Graphics.Content.Load<Model>(@"Content\Models\range"));
            Graphics.AddWorldObject(new Object(ModelDictionary["Range"], ObjectType.RANGE,
                new Vector3(1.5f, 2.0f, 1.0f), new Vector3(90, 180, 0), new Vector3(0, 0, 160), Vector3.Zero, 0, true));

            // load the bullet model
            ModelDictionary.Add("Bullet", Graphics.Content.Load<Model>(@"Content\Models\bullet"));
            // This bullet is a template for the pooled bullets and is not itself added to the
            // world list.
            Object bullet = new Object(ModelDictionary["Bullet"], ObjectType.BULLET);
            bullet.Scale = new Vector3(0.3f, 0.3f, 0.3f);
            bullet.IsActive = false;

            // spawn and initialize 256 bullet objects and store them in a list
            Vector3[] linePoints = new Vector3[] { Vector3.Zero, Vector3.Zero };
            // The count must stay 256, because BulletIndex and BulletRayIndex are bytes that wrap
            // after 255. A smaller pool would be indexed out of range, and a larger one would
            // never use its extra entries.
            for (int i = 0; i < 256; ++i)
            {
                Object temp = bullet.CloneObject();
                BulletList.Add(temp);
                Graphics.AddWorldObject(temp);

                // Every ray shares this two-point array until SpawnBullet assigns it a fresh one.
                BulletRayList.Add(new BulletRay(linePoints));
                Graphics.AddBulletRay(BulletRayList[i]);
            }

            // load the title page sprite
            TitlePageSprite = new Sprite(Graphics.Content.Load<Texture2D>(@"Content\Sprites\titlePage"));

            // add the title page to the list of draw ready sprites
            Graphics.AddSprite(TitlePageSprite);

            // load the stats' background sprite
            StatsBackgroundSprite = new Sprite(Graphics.Content.Load<Texture2D>(@"Content\Sprites\statsBackground"));
            StatsBackgroundSprite.IsActive = false;

            // add the stats' background sprite to the list of draw ready sprites
            Graphics.AddSprite(StatsBackgroundSprite);

            // find the middle of the screen
            int middle = Graphics.DeviceManager.GraphicsDevice.Viewport.Width / 2;
            int vertical = Graphics.DeviceManager.GraphicsDevice.Viewport.Height / 2;

            // load the regular targetmode button
            Texture2D targetStandard = Graphics.Content.Load<Texture2D>(@"Content\Sprites\targetsButton");
            Sprite targetSprite = new Sprite(targetStandard);
            targetSprite.PositionX = middle;
            targetSprite.PositionY = vertical;
            Graphics.AddSprite(targetSprite);
            m_TargetButton = new Button(m_Game, targetSprite,
                targetStandard, Graphics.Content.Load<Texture2D>(@"Content\Sprites\targetsButtonOver"));
            m_TargetButton.OnClickFunction = new Button.OnClick(OnClickTarget);
            m_ButtonList.Add(m_TargetButton);

            // load the standard logicmode second puzzle button
            Texture2D logicStandard = Graphics.Content.Load<Texture2D>(@"Content\Sprites\logicButton");
            Sprite logicSprite = new Sprite(logicStandard);
            logicSprite.PositionX = middle;
            // Buttons are stacked downward from the screen centre with a 40-pixel gap, so the
            // logic button sits one button height plus 40 below the target button.
            logicSprite.PositionY = targetSprite.PositionY + targetSprite.Height + 40;
            Graphics.AddSprite(logicSprite);
            m_LogicButton = new Button(m_Game, logicSprite,
                logicStandard, Graphics.Content.Load<Texture2D>(@"Content\Sprites\logicButtonOver"));
            m_LogicButton.OnClickFunction = new Button.OnClick(OnClickLogic);
            m_ButtonList.Add(m_LogicButton);

            // load the standard exit button
            Texture2D exitStandard = Graphics.Content.Load<Texture2D>(@"Content\Sprites\exitButton");
            Sprite exitSprite = new Sprite(exitStandard);
            exitSprite.PositionX = middle;
            exitSprite.PositionY = logicSprite.PositionY + logicSprite.Height + 40;
            Graphics.AddSprite(exitSprite);
            m_ExitButton = new Button(m_Game, exitSprite,
                exitStandard, Graphics.Content.Load<Texture2D>(@"Content\Sprites\exitButtonOver"));
            m_ExitButton.OnClickFunction = new Button.OnClick(OnClickExit);
            m_ButtonList.Add(m_ExitButton);

            // load the standard menu button
            Texture2D menuStandard = Graphics.Content.Load<Texture2D>(@"Content\Sprites\menuButton");
            Sprite menuSprite = new Sprite(menuStandard);
            // The menu button is placed one exit-button height above the bottom-right slot, so it
            // sits directly above the exit button on the stats page.
            menuSprite.PositionX = Graphics.DeviceManager.GraphicsDevice.Viewport.Width - menuSprite.Width/2 - 20;
            menuSprite.PositionY = Graphics.DeviceManager.GraphicsDevice.Viewport.Height - menuSprite.Height - exitSprite.Height - 20;
            menuSprite.IsActive = false;
            Graphics.AddSprite(menuSprite);
            m_MenuButton = new Button(m_Game, menuSprite,
                menuStandard, Graphics.Content.Load<Texture2D>(@"Content\Sprites\menuButtonOver"), false);
            m_MenuButton.OnClickFunction = new Button.OnClick(OnClickMenu);
            m_ButtonList.Add(m_MenuButton);

            // load the standard credits button
            Texture2D creditsStandard = Graphics.Content.Load<Texture2D>(@"Content\Sprites\creditsButton");
            Sprite creditsSprite = new Sprite(creditsStandard);
            creditsSprite.PositionX = Graphics.DeviceManager.GraphicsDevice.Viewport.Width - creditsSprite.Width / 2 - 20;
            // The credits button sits flush with the bottom edge, 20 pixels in from the right.
            creditsSprite.PositionY = Graphics.DeviceManager.GraphicsDevice.Viewport.Height - creditsSprite.Height;
            Graphics.AddSprite(creditsSprite);
            m_CreditsButton = new Button(m_Game, creditsSprite,
                creditsStandard, Graphics.Content.Load<Texture2D>(@"Content\Sprites\creditsButtonOver"));
            m_CreditsButton.OnClickFunction = new Button.OnClick(OnClickCredits);
            m_ButtonList.Add(m_CreditsButton);

            // load the standard cursor
            CursorSprite = new Sprite(Graphics.Content.Load<Texture2D>(@"Content\Sprites\mousePointer"), middle, vertical);
            Graphics.AddSprite(CursorSprite);

            // load the color disk model
            ModelDictionary.Add("BlueDisk", Graphics.Content.Load<Model>(@"Content\Models\BlueDisk"));
            ModelDictionary.Add("GreenDisk", Graphics.Content.Load<Model>(@"Content\Models\GreenDisk"));
            ModelDictionary.Add("RedDisk", Graphics.Content.Load<Model>(@"Content\Models\RedDisk"));
            ModelDictionary.Add("YellowDisk", Graphics.Content.Load<Model>(@"Content\Models\YellowDisk"));
            ModelDictionary.Add("WhiteDisk", Graphics.Content.Load<Model>(@"Content\Models\WhiteDisk"));

            // load the numbered disk model
            ModelDictionary.Add("OneDisk", Graphics.Content.Load<Model>(@"Content\Models\OneDisk"));
            ModelDictionary.Add("TwoDisk", Graphics.Content.Load<Model>(@"Content\Models\TwoDisk"));
            ModelDictionary.Add("ThreeDisk", Graphics.Content.Load<Model>(@"Content\Models\ThreeDisk"));
            ModelDictionary.Add("FourDisk", Graphics.Content.Load<Model>(@"Content\Models\FourDisk"));
            ModelDictionary.Add("FiveDisk", Graphics.Content.Load<Model>(@"Content\Models\FiveDisk"));

            // load the lettered disk model
            ModelDictionary.Add("ADisk", Graphics.Content.Load<Model>(@"Content\Models\ADisk"));
            ModelDictionary.Add("BDisk", Graphics.Content.Load<Model>(@"Content\Models\BDisk"));
            ModelDictionary.Add("CDisk", Graphics.Content.Load<Model>(@"Content\Models\CDisk"));
            ModelDictionary.Add("DDisk", Graphics.Content.Load<Model>(@"Content\Models\DDisk"));
            ModelDictionary.Add("EDisk", Graphics.Content.Load<Model>(@"Content\Models\EDisk"));


            // load the game's font
            GameFont = Graphics.Content.Load<SpriteFont>(@"Content\Sprites\Font");

            // make 5 target objects and add to the world render list
            List<Object> targets = new List<Object>();
            for (int i = 0; i < 5; ++i)
            {
                Object temp = target.CloneObject();
                // The five targets are 35 units apart along x, giving x offsets of 0, 35, 70, 105
                // and 140. The events receive this same list.
                temp.Move(new Vector3(35*i, 0, 0));
                Graphics.AddWorldObject(temp);
                targets.Add(temp);
            }

            // make the different target event types and add to list
            TargetEventList.Add(new TargetsJumpUpEvent(targets, Sounds, GameStats));
            TargetEventList.Add(new TargetsFallDownEvent(targets, Sounds, GameStats));
            TargetEventList.Add(new TargetsSideToSideEvent(targets, Sounds, GameStats));
            TargetEventList.Add(new TargetsFallRandomEvent(targets, Sounds, GameStats));
            TargetEventList.Add(new TargetsArcEvent(targets, Sounds, GameStats));

            // make the game timer display
            Text timer = new Text("0.000", GameFont, Color.Yellow, new Vector2(350, 5), new Vector2(1.5f, 1.5f), false);
            Graphics.AddText(timer);

            // make the random disk target that changes with each round
            Object randomDisk = new Object(ModelDictionary["BlueDisk"], ObjectType.TARGET);
            // The collision circle takes its centre from the position at this moment, so moving
            // the disk later does not move this circle unless the event rebuilds it.
            randomDisk.AddCollisionData(new CirclePlane(new Plane(randomDisk.Position, randomDisk.Position + new Vector3(1, 0, 0),
                randomDisk.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(randomDisk.PositionX, randomDisk.PositionY), 15)));
            randomDisk.IsActive = false;
            Graphics.AddWorldObject(randomDisk);

            // make the display disk for the random disk target
            Object randomDisplayDisk = new Object(ModelDictionary["BlueDisk"], ObjectType.TARGET);
            randomDisplayDisk.IsActive = false;
            // The display disk is a view-space object, so it stays fixed on screen rather than in
            // the range.
            Graphics.AddViewObject(randomDisplayDisk);
            
            // make the random disk text
            Text randomText = new Text("Shoot this target:", GameFont, Color.GreenYellow, new Vector2(200, 280), Vector2.One, false);
            Graphics.AddText(randomText);

            // make the random disk logic and add to list
            RandomEvent randomEvent = new RandomEvent(randomDisk, randomDisplayDisk, ModelDictionary, randomText, timer, Sounds, GameStats);
            LogicEventList.Add(randomEvent);
            
            // create the ordered targets, set them active, and add to the world render list
            List<Object> orderTargets = new List<Object>();
            // The numbered disks are spaced 20 units apart in z, from 80 for one down to 0 for
            // five. The collision data added next uses each disk's position as just set.
            Object tobject = new Object(ModelDictionary["OneDisk"], ObjectType.TARGET, new Vector3(0.5f, 0.5f, 0.5f),
                                        Vector3.Zero, new Vector3(0, 0, 80));
            tobject.AddCollisionData(new CirclePlane(new Plane(tobject.Position, tobject.Position + new Vector3(1, 0, 0),
                tobject.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(tobject.PositionX, tobject.PositionY), 15)));
            Graphics.AddWorldObject(tobject);
            orderTargets.Add(tobject);

            tobject = new Object(ModelDictionary["TwoDisk"], ObjectType.TARGET, new Vector3(0.5f, 0.5f, 0.5f),
                                        Vector3.Zero, new Vector3(0, 0, 60));
            tobject.AddCollisionData(new CirclePlane(new Plane(tobject.Position, tobject.Position + new Vector3(1, 0, 0),
                tobject.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(tobject.PositionX, tobject.PositionY), 15)));
            Graphics.AddWorldObject(tobject);
            orderTargets.Add(tobject);

            tobject = new Object(ModelDictionary["ThreeDisk"], ObjectType.TARGET, new Vector3(0.5f, 0.5f, 0.5f),
                                        Vector3.Zero, new Vector3(0, 0, 40));
            tobject.AddCollisionData(new CirclePlane(new Plane(tobject.Position, tobject.Position + new Vector3(1, 0, 0),
                tobject.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(tobject.PositionX, tobject.PositionY), 15)));
            Graphics.AddWorldObject(tobject);
            orderTargets.Add(tobject);

            tobject = new Object(ModelDictionary["FourDisk"], ObjectType.TARGET, new Vector3(0.5f, 0.5f, 0.5f),
                                        Vector3.Zero, new Vector3(0, 0, 20));
            tobject.AddCollisionData(new CirclePlane(new Plane(tobject.Position, tobject.Position + new Vector3(1, 0, 0),
                tobject.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(tobject.PositionX, tobject.PositionY), 15)));
            Graphics.AddWorldObject(tobject);
            orderTargets.Add(tobject);

            tobject = new Object(ModelDictionary["FiveDisk"], ObjectType.TARGET, new Vector3(0.5f, 0.5f, 0.5f),
                                        Vector3.Zero, Vector3.Zero);
            tobject.AddCollisionData(new CirclePlane(new Plane(tobject.Position, tobject.Position + new Vector3(1, 0, 0),
                tobject.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(tobject.PositionX, tobject.PositionY), 15)));
            Graphics.AddWorldObject(tobject);
            orderTargets.Add(tobject);

            // make the ordered target instructions text
            Text orderText = new Text("Hit the targets in order", GameFont, Color.GreenYellow, new Vector2(220, 280), Vector2.One, false);
            Graphics.AddText(orderText);

            // make the ordered target logic and add to list
            OrderedEvent orderEvent = new OrderedEvent(orderTargets, ModelDictionary, orderText, timer, Sounds, GameStats);
            LogicEventList.Add(orderEvent);


            // create the grid targets, set them active, and add to the world render list
            List<Object> gridTargets = new List<Object>();
            // This builds a 3 x 7 grid: j from 0 to 6 gives x from -60 to 66, and i from 0 to 2
            // gives y from -24 to 18, all at z 50.
            for (int i = 0; i < 3; ++i)
                for (int j = 0; j < 7; ++j)
                {
                    tobject = new Object(ModelDictionary["Target"], ObjectType.TARGET, new Vector3(0.35f, 0.35f, 0.35f),
                                        Vector3.Zero, Vector3.Zero);
                    tobject.PositionX = -60 + 21*j;
                    tobject.PositionY = -24 + 21*i;
                    tobject.PositionZ = 50;
                    // Position is set before the collision data, because the circle centre is read
                    // from it here. The radius of 10.5 is half the 21-unit spacing, so
                    // neighbouring circles touch but do not overlap.
                    tobject.AddCollisionData(new CirclePlane(new Plane(tobject.Position, tobject.Position + new Vector3(1, 0, 0),
                        tobject.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(tobject.PositionX, tobject.PositionY), 10.5f)));
                    gridTargets.Add(tobject);

                    Graphics.AddWorldObject(tobject);
                }

            // make the grid target text
            Text gridText = new Text("Hit all of this target:", GameFont, Color.GreenYellow, new Vector2(185, 280), Vector2.One, false);
            Graphics.AddText(gridText);

            // make the grid target logic and add to list
            GridTargetEvent gridEvent = new GridTargetEvent(gridTargets, ModelDictionary, randomDisplayDisk, gridText, timer,
                                                            Sounds, GameStats);
            LogicEventList.Add(gridEvent);
            

            // create the switching targets, set them active, and add to the world render list
            List<Object> switchingTargets = new List<Object>();
            for (int i = 0; i < 3; ++i)
            {
                tobject = new Object(ModelDictionary["Target"], ObjectType.TARGET, new Vector3(0.5f, 0.5f, 0.5f),
                                        Vector3.Zero, Vector3.Zero);
                tobject.AddCollisionData(new CirclePlane(new Plane(tobject.Position, tobject.Position + new Vector3(1, 0, 0),
                    tobject.Position + new Vector3(0, 1, 0)), new Circle(new Vector2(tobject.PositionX, tobject.PositionY), 15)));
                switchingTargets.Add(tobject);

                Graphics.AddWorldObject(tobject);
            }

            // make the switching target text
            Text switchText = new Text("Follow the different one", GameFont, Color.GreenYellow, new Vector2(240, 280), Vector2.One, false);
            Graphics.AddText(switchText);

            // make the switching target logic and add to list
            SwitchingEvent switchEvent = new SwitchingEvent(switchingTargets, ModelDictionary, switchText, timer, Sounds, GameStats);
            LogicEventList.Add(switchEvent);

            // set the current events to logic mode's events
            EventList = LogicEventList;

            // mae the stats title
            StatsTitle = new Text("Game Statistics", GameFont, Color.GreenYellow, new Vector2(middle - 100, 10));
            StatsTitle.IsActive = false;
            Graphics.AddText(StatsTitle);
            // make the game stats text
            StatsText = new Text("", GameFont, Color.GreenYellow, new Vector2(10, 50));
            StatsText.IsActive = false;
            Graphics.AddText(StatsText);

            // make the credits text
            CreditsText = new Text("", GameFont, Color.GreenYellow, new Vector2(10, 10), new Vector2(1.2f, 1.9f));
            // The credits are multi-line, and the 1.9 vertical scale spreads the lines down the
            // page.
            CreditsText.TextString = "Egnar 85521C\nA game by Sam Porter\n\nExecutive Producers:\n   Alex Morgan\n   Jordan Lee\n   Casey Brooks" +
                "\n\nAll content (c) 2007 Example Studio Corporation,\nall rights reserved.";
            CreditsText.IsActive = false;
            Graphics.AddText(CreditsText);

            // create the sprite batch
            Graphics.InitializeSpriteBatch();

            // load the bullet ray effect
            Graphics.InitializeBulletRayEffect();
        }

        /*
         * Update - used to update any game logic
         * Parameters: deltaTime - time since last frame
         * Returns: none  
         */
        public void Update(TimeSpan deltaTime)
        {
            // update the game programming only if the player is on a scoreable stage
            if (State == Shooting_Range.GameState.GAME)
            {                
                // update object logic
                UpdateObjects(deltaTime);
                // update collision detection
                UpdateCollision(deltaTime);
                // update the active round's event's logic
                UpdateCurrentEvent(deltaTime);
                // update the gun's barrel world position
                UpdateGunBarrelPosition();

                // update game statistics
                GameStats.TotalTime += deltaTime;
            }
            else if (State == GameState.MENU ||
                    State == GameState.STATS ||
                    State == GameState.CREDITS)
            {
                // update the mouse hovering over buttons
                UpdateButtons();
            }

            // update the sound manager
            Sounds.Update();
        }

        /*
         * UpdateObjects - used to update the game object logic
         * Parameters: deltaTime - time since last frame
         * Returns: none  
         */
        private void UpdateObjects(TimeSpan deltaTime)
        {
            // walk through the list of objects and call their Update function
            for (int i = 0; i < Graphics.WorldObjects.Count; ++i)
            {
                // Each object is updated before the out-of-range check, so an object that crosses
                // z -100 this frame is caught now.
                Graphics.WorldObjects[i].Update();

                // see if the object left the play field
                if (Graphics.WorldObjects[i].IsActive && Graphics.WorldObjects[i].PositionZ < -100)
                {
                    // check to see if this is a bullet reaching out of the screen
                    if (Graphics.WorldObjects[i].Type == ObjectType.BULLET)
                    {
                        // add the missed shot
                        GameStats.TargetsMissed++;
                    }
                    
                    // set the object to not render
                    Graphics.WorldObjects[i].IsActive = false;
                }
            }

            // walk through the list of visual bullet rays and call update
            for (int i = 0; i < Graphics.BulletRayList.Count; ++i)
            {
                // Rays are updated in every GAME frame whether or not they are active.
                Graphics.BulletRayList[i].Update();
            }
        }

        /*
         * UpdateButtons - used to update the mouse over button logic
         * Parameters: none
         * Returns: none  
         */
        private void UpdateButtons()
        {
            // walkk through the list of buttons and call the Update function if they are active
            for (int i = 0; i < m_ButtonList.Count; ++i)
            {
                if ((m_ButtonList[i].IsActive))
                {
                    // Update returns false when the button was clicked. Its callback may have
                    // changed state and toggled other buttons' IsActive, so the loop stops instead
                    // of polling buttons whose state just changed.
                    if (!m_ButtonList[i].Update())
                    {
                        // found a button that has been clicked, don't bother updating others
                        return;
                    }
                }
            }
        }

        /*
         * UpdateCollision - used to update the bullet collision detection
         * Parameters: deltaTime - time since last frame
         * Returns: none  
         */
        private void UpdateCollision(TimeSpan deltaTime)
        {
            // walk through the bullet list
            for (int i = 0; i < BulletList.Count; ++i)
            {
                // see if the bullet is active
                if (BulletList[i].IsActive)
                {
                    // walk throguh the object list
                    for (int j = 0; j < Graphics.WorldObjects.Count; ++j)
                    {
                        // when the other object is active and a target collision is happening
                        if (Graphics.WorldObjects[j].IsActive && Graphics.WorldObjects[j].Type == ObjectType.TARGET &&
                            CheckCollision(BulletList[i],Graphics.WorldObjects[j]) != null)
                        {
                            // signal the current event that a collision is happening
                            CurrentEvent.HandleCollision(BulletList[i], Graphics.WorldObjects[j]);

                            // break for loop, dont need to check again for this bullet
                            break;
                        }
                    }

                }
            }
        }

        /*
         * UpdateCurrentEvent - used to manage the logic for the current time penalty event
         * Parameters: deltaTime - time since last frame
         * Returns: none  
         */
        private void UpdateCurrentEvent(TimeSpan deltaTime)
        {
            // update the current event
            CurrentEvent.Update(deltaTime);

            // update the fail timer
            if (FailTimer != TimeSpan.MinValue)
                FailTimer -= deltaTime;

            // check to see if the currently active event has finished showing the wrong answer
            if (CurrentEvent.IsActive && FailTimer != TimeSpan.MinValue && FailTimer < TimeSpan.Zero)
            {
                // shut down the last round
                CurrentEvent.ResetFail();
                // Return to the sentinel so a new fail can start a fresh one-second flash.
                FailTimer = TimeSpan.MinValue;
            }

            // see if the round got into a fail state
            if (CurrentEvent.Fail() && FailTimer == TimeSpan.MinValue)
            {
                // set the fail timer to one second
                FailTimer = new TimeSpan(0, 0, 1);
            }
            
            // see if the round ended
            if (CurrentEvent.End())
            {
                // shut down the last round
                CurrentEvent.Shutdown();

                // check for game ending conditions (the round was failed)
                if (CurrentEvent.Fail())
                {
                    // shut down the game state
                    ShutdownGameState();

                    // start the matchstats
                    InitStatsState();
                }
                else
                {
                    // start a new random round
                    CurrentEvent = EventList[random.Next(EventList.Count)];
                    // Round is increased before Init, so the first event gets 0 and the next gets
                    // 1, 2 and so on.
                    Round++;
                    CurrentEvent.Init(Round);

                    // increment the rounds passed
                    GameStats.RoundsPassed++;
                }
            }

            // see if the last round is over
            if (Round >= MaxRounds)
            {
                // shut down the game state
                ShutdownGameState();

                // start the match stats
                InitStatsState();
            }
        }

        /*
         * Draw - used to render the game objects
         * Parameters: none
         * Returns: none  
         */
        public void Draw()
        {
            // call the GraphicsManager's draw function
            Graphics.DrawWorldObjects();
            Graphics.DrawBulletRays();
            Graphics.DrawViewObjects();
            Graphics.DrawSprites();
            Graphics.DrawText();
        }

        /*
         * SpawnBullet - used to spawn a bullet object and shoot it out of the barrel of the gun
         * Parameters: none
         * Returns: none 
         */
        public void SpawnBullet()
        {
            // set the bullet object to active
            BulletList[BulletIndex].IsActive = true;

            // set the bullet object to the gun's barrel position
            BulletList[BulletIndex].Position = GunBarrelPosition;

            // calculate the bullet object's velocity
            BulletList[BulletIndex].PhysicsData.VelocityDirection = Graphics.CameraData.LookAtPosition -
                BulletList[BulletIndex].Position;
            Vector3 temp = BulletList[BulletIndex].PhysicsData.VelocityDirection;
            temp.Normalize();
            // Normalising and then scaling by 100 gives every bullet the same speed whatever the
            // distance to the look-at point.
            BulletList[BulletIndex].PhysicsData.VelocityDirection = temp * 100;

            // calculate the bullet ray's position
            Vector3[] rayPositions = new Vector3[2];
            rayPositions[0] = BulletList[BulletIndex].Position;
            rayPositions[1] = Graphics.CameraData.LookAtPosition;
            BulletRayList[BulletRayIndex].LinePoints = rayPositions;
            BulletRayList[BulletRayIndex].Alpha = 1.2f;
            BulletRayList[BulletRayIndex].IsActive = true;

            // increment the indices
            BulletIndex++;
            BulletRayIndex++;

            // increment the shots fired
            GameStats.ShotsFired++;

            // play shooting sound
            Sounds.Play("Shoot");
        }

        /*
         * CheckCollision - used to check if one object is colliding with another object
         * Parameters: bullet - the bullet object
         *             obj - the target object
         * Returns: a nullable vector3 containing the point of collision if the objects are interseting
         */
        Nullable<Vector3> CheckCollision(Object bullet, Object obj)
        {
            // check and return a collision between the objects
            return obj.PhysicsData.CheckRayCollision(new Ray(bullet.Position, bullet.PhysicsData.VelocityDirection));
        }

        /*
         * OnClickTarget - used as a callback function for the normal target mode button
         * Parameters: none
         * Returns: none 
         */
        public void OnClickTarget()
        {
            // change to play game state
            ShutdownMenuState();
            InitGameState(GameType.TARGETS);
        }

        /*
         * OnClickLogic - used as a callback function for the logic target mode button
         * Parameters: none
         * Returns: none 
         */
        public void OnClickLogic()
        {
            // change to play game state
            ShutdownMenuState();
            InitGameState(GameType.LOGIC);
        }

        /*
         * OnClickMenu - used as a callback function for the go to menu button
         * Parameters: none
         * Returns: none 
         */
        public void OnClickMenu()
        {
            // return to menu
            if (State == Shooting_Range.GameState.STATS)
                ShutdownStatsState();
            else
                ShutdownCreditsState();
            InitMenuState();
        }

        /*
         * OnClickCredits - used as a callback function for the credits button
         * Parameters: none
         * Returns: none 
         */
        public void OnClickCredits()
        {
            // change to credits state
            ShutdownMenuState();
            InitCreditsState();
        }

        /*
         * OnClickExit - used as a callback function for the exit button
         * Parameters: none
         * Returns: none 
         */
        public void OnClickExit()
        {
            // exit the game
            m_Game.Exit();
        }

        /*
         * SetStatsText - used to format the statistics text for in game stats during the game
         * Parameters: none
         * Returns: none 
         */
        public void SetStatsText()
        {
            // format the text for target mode statistics
            if (GameMode == GameType.TARGETS)
            {
                // calculate the accuracy
                if (GameStats.ShotsFired == 0)
                    GameStats.ShotAccuracy = 0.0f;
                else
                    GameStats.ShotAccuracy = GameStats.TargetsHit / (float)GameStats.ShotsFired;

                // calculate the performance score
                GameStats.Score = (int)(GameStats.TargetsHit * 1000 * GameStats.ShotAccuracy);

                // format the text
                StatsText.TextString =
                          "Score: " + GameStats.Score.ToString() + "\n"
                          + "Shots Fired: " + GameStats.ShotsFired.ToString() + "\n"
                          + "Shots Missed: " + GameStats.TargetsMissed.ToString() + "\n"
                          + "Targets Spawned: " + GameStats.TotalTargets.ToString() + "\n"
                          + "Targets Hit: " + GameStats.TargetsHit.ToString() + "\n"
                          + "Targets Missed: " + GameStats.TargetsNotHit.ToString() + "\n"
                          + "Accuracy: " + (GameStats.ShotAccuracy * 100).ToString() + '%';                    
            }
            // format the text for logic mode statistics
            else if (GameMode == GameType.LOGIC)
            {
                // calculate the accuracy
                if (GameStats.ShotsFired == 0)
                    GameStats.ShotAccuracy = 0.0f;
                else
                    GameStats.ShotAccuracy = (GameStats.TargetsHit + GameStats.FailedTargetsHit) / (float)GameStats.ShotsFired;
                // Logic accuracy is the share of hits that were correct. The zero check covers a
                // game with no hits at all.
                if ((GameStats.TargetsHit + GameStats.FailedTargetsHit) == 0)
                    GameStats.LogicAccuracy = 0.0f;
                else
                    GameStats.LogicAccuracy = GameStats.TargetsHit / 
                           (float)(GameStats.TargetsHit + GameStats.FailedTargetsHit);

                // calculate the performance score
				GameStats.Score = (int)((int)GameStats.LeftoverTime.TotalSeconds * 1000* GameStats.LogicAccuracy);
				
                // format the text
                StatsText.TextString = 
                          "Score: " + GameStats.Score.ToString() + "\n"
                          + "Rounds Passed: " + GameStats.RoundsPassed.ToString() + "\n"
                          + "Total Time: " + ((int)GameStats.TotalTime.TotalMinutes).ToString() + ':' + 
                                             ((int)GameStats.TotalTime.TotalSeconds % 60).ToString().PadLeft(2,'0') +
                                             ':' +
                                             ((int)GameStats.TotalTime.TotalMilliseconds % 1000).ToString().PadLeft(3,'0')  
                        + '\n'
                        + "Extra Time: " + ((int)GameStats.LeftoverTime.TotalMinutes).ToString() + ':' +
                                                ((int)GameStats.LeftoverTime.TotalSeconds % 60).ToString().PadLeft(2, '0') +
                                                ':' +
                                             ((int)GameStats.LeftoverTime.TotalMilliseconds % 1000).ToString().PadLeft(3, '0')
                        + '\n'
                          + "Shots Fired: " + GameStats.ShotsFired.ToString() + '\n'
                          + "Shots Missed: " + GameStats.TargetsMissed.ToString() + '\n'
                          + "Shot Accuracy: " + (GameStats.ShotAccuracy * 100).ToString() + '%' + '\n'
                          + "Correct Targets Hit: " + GameStats.TargetsHit.ToString() + '\n'
                          + "Incorrect Targets Hit: " + GameStats.FailedTargetsHit.ToString() + '\n'
                          + "Logic Accuracy: " + (GameStats.LogicAccuracy * 100).ToString() + '%';                      
            }
        }

        /*
         * InitMenuState - used to start the main menu logic
         * Parameters: none
         * Returns: none
         */
        public void InitMenuState()
        {
            // set the game state to menu
            State = Shooting_Range.GameState.MENU;

            // turn on the title page sprite
            TitlePageSprite.IsActive = true;

            // turn on the menu buttons
            TargetButton.IsActive = true;
            LogicButton.IsActive = true;
            ExitButton.IsActive = true;
            CreditsButton.IsActive = true;

            // find the middle of the screen
            int middle = Graphics.DeviceManager.GraphicsDevice.Viewport.Width / 2;
            // The stats page moves the exit button to the corner, so it is put back under the
            // logic button here.
            ExitButton.ButtonSprite.PositionX = middle;
            ExitButton.ButtonSprite.PositionY = LogicButton.ButtonSprite.PositionY + LogicButton.ButtonSprite.Height + 40;
        }

        /*
         * ShutdownMenuState - used to remove display sprites and stop listening for mouse clicks on buttons
         * Parameters: none
         * Returns: none
         */
        public void ShutdownMenuState()
        {
            // turn off the title page sprite
            TitlePageSprite.IsActive = false;

            // turn off the menu buttons
            TargetButton.IsActive = false;
            LogicButton.IsActive = false;
            ExitButton.IsActive = false;
            CreditsButton.IsActive = false;
        }

        /*
         * InitGameState - sets up a game state to play actively
         * Parameters: type - the type of game to play
         * Returns: none
         */
        public void InitGameState(GameType type)
        {
            // set the game state to game
            State = Shooting_Range.GameState.GAME;
            // The mode is stored so that SetStatsText can choose the matching score formula later.
            GameMode = type;

            // set game events and maximum rounds based on game type
            if (type == GameType.TARGETS)
            {
                MaxRounds = 10;
                EventList = TargetEventList;
            }
            else
            {
                MaxRounds = int.MaxValue;
                EventList = LogicEventList;
            }

            // reset the start of the game loop
            Round = 0;

            // set the mouse to the center of the screen
            int middle = Graphics.DeviceManager.GraphicsDevice.Viewport.Width / 2;
            int vertical = Graphics.DeviceManager.GraphicsDevice.Viewport.Height / 2;
            // The cursor is centred and the sprite is moved with it, so aiming starts from the
            // screen centre.
            Mouse.SetPosition(middle, vertical);
            CursorSprite.PositionX = middle;
            CursorSprite.PositionY = vertical;

            // get a random first round and set it
            int index = random.Next(EventList.Count);
            CurrentEvent = EventList[index];
            // The first event is chosen at random from the selected mode's list.
            CurrentEvent.Init(Round);

            // reset the statistics
            GameStats.Reset();
        }

        /*
         * ShutdownGameState - resets the parameters of a game state back to an inactive level
         * Parameters: none
         * Returns: none
         */
        public void ShutdownGameState()
        {
            // stop the current round within event
            CurrentEvent.Shutdown();

            // set the bullet rays to not active
            for (int i = 0; i < BulletRayList.Count; ++i)
            {
                BulletRayList[i].IsActive = false;
            }
        }

        /*
         * InitStatsState - updates the game stats and shows the stats page
         * Parameters: none
         * Returns: none
         */
        public void InitStatsState()
        {
            // set the game state to stats
            State = Shooting_Range.GameState.STATS;

            // update the in game stats text
            SetStatsText();

            // set the stats game objects to active
            StatsText.IsActive = true;
            StatsTitle.IsActive = true;
            StatsBackgroundSprite.IsActive = true;
            MenuButton.IsActive = true;
            ExitButton.IsActive = true;

            // place the buttons in the lower right corner
            ExitButton.ButtonSprite.PositionX = Graphics.DeviceManager.GraphicsDevice.Viewport.Width - ExitButton.ButtonSprite.Width / 2 - 20;
            ExitButton.ButtonSprite.PositionY = Graphics.DeviceManager.GraphicsDevice.Viewport.Height - ExitButton.ButtonSprite.Height - 10;
            MenuButton.ButtonSprite.PositionX = Graphics.DeviceManager.GraphicsDevice.Viewport.Width - MenuButton.ButtonSprite.Width / 2 - 20;
            MenuButton.ButtonSprite.PositionY = Graphics.DeviceManager.GraphicsDevice.Viewport.Height - MenuButton.ButtonSprite.Height - ExitButton.ButtonSprite.Height  - 20;
        }

        /*
         * ShutdownStatsState - resets the parameters of a stats state back to an inactive level
         * Parameters: none
         * Returns: none
         */
        public void ShutdownStatsState()
        {   
            // set the stats game objects to inactive
            StatsText.IsActive = false;
            StatsTitle.IsActive = false;
            StatsBackgroundSprite.IsActive = false;
            MenuButton.IsActive = false;
            ExitButton.IsActive = false;
        }

        /*
         * InitCreditsState - used to show the credits page
         * Parameters: none
         * Returns: none
         */
        public void InitCreditsState()
        {
            // set the game state to credits
            State = Shooting_Range.GameState.CREDITS;

            // set the credit game objects to active
            StatsBackgroundSprite.IsActive = true;
            MenuButton.IsActive = true;
            CreditsText.IsActive =  true;

            // place the menu button in the lower right corner
            MenuButton.ButtonSprite.PositionX = Graphics.DeviceManager.GraphicsDevice.Viewport.Width - MenuButton.ButtonSprite.Width / 2 - 20;
            // The credits page has no exit button, so the menu button drops to the bottom edge.
            MenuButton.ButtonSprite.PositionY = Graphics.DeviceManager.GraphicsDevice.Viewport.Height - MenuButton.ButtonSprite.Height;
        }

        /*
         * ShutdownCreditsState - used to hide the credits page
         * Parameters: none
         * Returns: none
         */
        public void ShutdownCreditsState()
        {
            // set the credit game objects to inactive
            StatsBackgroundSprite.IsActive = false;
            MenuButton.IsActive = false;
            CreditsText.IsActive = false;
        }

        /*
         * UpdateGunBarrelPosition - used to update the gun barrel world position from the gun object's view position
         * Parameters: none
         * Returns: none
         */
        public void UpdateGunBarrelPosition()
        {
            // calculate the view matrix recall that view = inverse(camera transform)
            Matrix view = Matrix.CreateLookAt(Graphics.CameraData.WorldPosition, Graphics.CameraData.LookAtPosition,
                                                    Graphics.CameraData.Up);

            // calculate combined matrix
            Matrix combined = Matrix.CreateScale(GunObject.Scale) *
                Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(GunObject.YawY),
                                              MathHelper.ToRadians(GunObject.PitchX),
                                              MathHelper.ToRadians(GunObject.RollZ)) *
                Matrix.CreateTranslation(GunObject.Position) * Matrix.Invert(view);

            // calculate transform the barrel end by the full transform
            Vector3 barrelEnd = new Vector3(0, 10, 0);
            GunBarrelPosition = Vector3.Transform(barrelEnd, combined);
        }

        public GraphicsManager Graphics { get { return m_GraphicsManager; } set { m_GraphicsManager = value; } }
        public Dictionary<string, Model> ModelDictionary { get { return m_ModelDictionary; } set { m_ModelDictionary = value; } }
        public Sound Sounds { get { return m_Sound; } set { m_Sound = value; } }
        
        public List<IEvent> EventList { get { return m_EventList; } set { m_EventList = value; } }
        public List<IEvent> TargetEventList { get { return m_TargetEventList; } set { m_TargetEventList = value; } }
        public List<IEvent> LogicEventList { get { return m_LogicEventList; } set { m_LogicEventList = value; } }
        public IEvent CurrentEvent { get { return m_CurrentEvent; } set { m_CurrentEvent = value; } }
        
        public List<Object> BulletList { get { return m_BulletList; } set { m_BulletList = value; } }
        public List<BulletRay> BulletRayList { get { return m_BulletRayList; } set { m_BulletRayList = value; } }
        /// <summary>
        /// This is a byte on purpose, so that wrapping keeps it inside the 256-entry pool.
        /// </summary>
        public byte BulletIndex { get { return m_BulletIndex; } set { m_BulletIndex = value; } }
        public byte BulletRayIndex { get { return m_BulletRayIndex; } set { m_BulletRayIndex = value; } }
        public Object GunObject { get { return m_GunObject; } set { m_GunObject = value; } }

        public SpriteFont GameFont { get { return m_Font; } set { m_Font = value; } }
        public Sprite CursorSprite { get { return m_CursorSprite; } set { m_CursorSprite = value; } }
        public Sprite TitlePageSprite { get { return m_TitlePageSprite; } set { m_TitlePageSprite = value; } }
        public Sprite StatsBackgroundSprite { get { return m_StatsBackgroundSprite; } set { m_StatsBackgroundSprite = value; } }
        
        public Button TargetButton { get { return m_TargetButton; } set { m_TargetButton = value; } }
        public Button LogicButton { get { return m_LogicButton; } set { m_LogicButton = value; } }
        public Button ExitButton { get { return m_ExitButton; } set { m_ExitButton = value; } }
        public Button MenuButton { get { return m_MenuButton; } set { m_MenuButton = value; } }
        public Button CreditsButton { get { return m_CreditsButton; } set { m_CreditsButton = value; } }

        public TimeSpan FailTimer { get { return m_FailTimer; } set { m_FailTimer = value; } }
        public int Round { get { return m_Round; } set { m_Round = value; } }
        public GameState State { get { return m_GameState; } set { m_GameState = value; } }
        public GameType GameMode { get { return m_GameType; } set { m_GameType = value; } }
        public Statistics GameStats { get { return m_Statistics; } set { m_Statistics = value; } }
        public int MaxRounds { get { return m_MaxRounds; } set { m_MaxRounds = value; } }
        public Text StatsTitle { get { return m_StatsTitle; } set { m_StatsTitle = value; } }
        public Text StatsText { get { return m_StatsText; } set { m_StatsText = value; } }

        public Vector3 GunBarrelPosition { get { return m_GunBarrelPosition; } set { m_GunBarrelPosition = value; } }

        public Text CreditsText { get { return m_CreditsText; } set { m_CreditsText = value; } }

    }
}
