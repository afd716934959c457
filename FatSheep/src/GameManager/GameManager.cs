/*
 * A drawable game component that runs menus, music, the cloud background and the play session,
 * holding them in static fields so screens and menu entries can call AddScreen, NewSession,
 * LoadSession and PlayBG and change gameState. LoadContent must run before those static helpers,
 * since it sets content, soundBank, viewPort and currentScreens. Each Update reads the controlling
 * pad, branches on gameState to exit, drive the session or wait for Start, scrolls clouds on
 * menus, then moves each screen through TransitionOn, Active, TransitionOff and Hidden, removing
 * hidden ones after OnHide. Draw renders the session, then the background and every screen in one
 * sprite batch.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using FatSheep;
#endregion

namespace GameManager
{
    /// <summary>
    /// This game component handles music, menus, animations, saving, loading, and screen drawing.
    /// </summary>
    public class GameManager : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Read on every Update and Draw to choose what runs; screens and menu entries also set it,
        /// for example to Pause or Session.
        /// </summary>
        public static GameState gameState = GameState.StartScreen;
        /// <summary>
        /// The pad whose input drives menus and the session; set when a pad presses Start on the
        /// start screen.
        /// </summary>
        public static PlayerIndex pIndex = PlayerIndex.One;
        /// <summary>
        /// Created in Initialize; LoadScreen reads its loading flags, save data and status text.
        /// </summary>
        public static DStorage storage;

        /// <summary>
        /// Stored in LoadContent so the static AddScreen can hand it to each new screen.
        /// </summary>
        private static ContentManager content;

        //music
        private static AudioEngine audioEngine;
        public static SoundBank soundBank;
        private static WaveBank waveBank;
        /// <summary>
        /// The background cue now playing; PlayBG compares its name before replacing it.
        /// </summary>
        private static Cue bgCue;

        SpriteBatch spriteBatch;
        static Viewport viewPort;
        Rectangle viewRec;
        SpriteFont font;

        /// <summary>
        /// Seconds since the last menu step, compared with the selector's StepTime to throttle held
        /// up/down input; reset past 100 so it stays bounded.
        /// </summary>
        float elapsedGameTime;

        /// <summary>
        /// The previous frame's pad state, used to count A and B only on the frame they go from
        /// released to pressed.
        /// </summary>
        private GamePadState previousGamePadState;

        //background textures
        Texture2D bgGrass;
        Texture2D bgBlack;
        Texture2D bgPopUp;
        Texture2D buttonIconB;

        Texture2D[] clouds;
        /// <summary>
        /// Index into clouds of the image now scrolling; the next image in the cycle is drawn right
        /// after it.
        /// </summary>
        int cloud;
        Rectangle cloudRec;
        Vector2 cloudPos = Vector2.Zero;
        /// <summary>
        /// Cloud scroll speed in pixels per second.
        /// </summary>
        float CLOUD_SPEED = 21f;

        public static Session session;

        /// <summary>
        /// Screens in the order added; every one is updated and drawn each frame, and the last one
        /// is treated as the top for the selector.
        /// </summary>
        static List<IScreen> currentScreens;
        /// <summary>
        /// Its valueInt is the index of the highlighted entry on the screen now taking menu input.
        /// </summary>
        Selector menuSelector;

        float FONT_SCALE = 1.8f;
        /// <summary>
        /// One percent of the viewport width and height, used to lay out the popup backdrop and
        /// skip prompt.
        /// </summary>
        float percentWidth;
        float percentHeight;

        #region Initialization

        public GameManager(Game game) : base(game)
        {
        }


        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            elapsedGameTime = 0f;

            storage = new DStorage();

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load all of
        /// your content.
        /// </summary>
        protected override void LoadContent()
        {
            // sounds
            audioEngine = new AudioEngine(@"Content\Audio\FatSheepAudioProject.xgs");
            // The banks and engine are kept for the whole game; soundBank is public so screens can
            // play cues.
            soundBank = new SoundBank(audioEngine, @"Content\Audio\Sound Bank.xsb");
            waveBank = new WaveBank(audioEngine, @"Content\Audio\Wave Bank.xwb");
            // PlayBG later compares against this cue's name.
            bgCue = soundBank.GetCue("bgSoft2");
            bgCue.Play();

            // font
            content = Game.Content;
            font = content.Load<SpriteFont>("Font1");

            viewPort = Game.GraphicsDevice.Viewport;
            spriteBatch = new SpriteBatch(GraphicsDevice);

            percentWidth = viewPort.Width * .01f;
            // At 1280 x 720 these are 12.8 and 7.2 pixels.
            percentHeight = viewPort.Height * .01f;

            // Full-screen rectangle used for the grass background and the fade overlay.
            viewRec = new Rectangle(viewPort.X,viewPort.Y,viewPort.Width,viewPort.Height);
            
            currentScreens = new List<IScreen>();

            // The start screen is the first screen; it waits for Start on any pad.
            IScreen s = new StartScreen();

            // instantiate menu selector
            menuSelector = new Selector("selectorBlue2",new Vector2(120f*FONT_SCALE,font.LineSpacing*FONT_SCALE),.22f);
            menuSelector.Load(content);

            AddScreen(s);

            // set previous game pad state
            previousGamePadState = GamePad.GetState(pIndex);

            // load background textures
            bgGrass = content.Load<Texture2D>(@"Textures/bgGrass");
            bgBlack = content.Load<Texture2D>(@"Textures/black");
            bgPopUp = content.Load<Texture2D>(@"Textures/sheepOverlay");
            buttonIconB = content.Load<Texture2D>(@"Textures/buttonB");

            clouds = new Texture2D[3];
            clouds[0] = content.Load<Texture2D>(@"Textures/bgCloud1");
            clouds[1] = content.Load<Texture2D>(@"Textures/bgCloud2");
            clouds[2] = content.Load<Texture2D>(@"Textures/bgCloud3");
            cloud = 0;

            // draw clouds
            cloudRec = viewRec;
            // Clouds start flush with the left edge.
            cloudPos = Vector2.Zero;
        }

        /// <summary>
        /// Asking for the cue already playing does nothing, so music does not restart; any other
        /// name stops the current cue at once and plays the new one. Needs LoadContent to have set
        /// bgCue.
        /// </summary>
        public static void PlayBG(string cueName)
        {
            // Do not start same cue again
            if (bgCue.Name == cueName)
                return;

            // Stop cue
            bgCue.Stop(AudioStopOptions.Immediate);

            // Set cue name
            bgCue = soundBank.GetCue(cueName);

            // Start playing cue.
            bgCue.Play();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // Update the audio engine on every frame of the game.
            audioEngine.Update();

            // Accumulated in seconds; menu steps reset it to 0.
            elapsedGameTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (elapsedGameTime > 100f) elapsedGameTime = 0;

            GamePadState gamePadState = GamePad.GetState(pIndex);

            // Content is unloaded and Exit is requested, but the rest of this Update still runs.
            if (gameState == GameState.ExitGame)
            {
                UnloadContent();
                this.Game.Exit();
            }
            else if (gameState == GameState.Session)
            {
                // The session gets both current and previous pad states for its own press
                // detection.
                session.HandleInput(gamePadState, previousGamePadState);
                session.Update(gameTime);
            }
            else if (GameManager.gameState == GameState.StartScreen)
            {
                // Checks all four pads; a pad pressing Start becomes the controlling pad, a main
                // menu is pushed, and the start screen is marked Hidden so the screen loop removes
                // it.
                for (int ip = 0; ip <= 3; ip++)
                {
                    if (GamePad.GetState((PlayerIndex)ip).Buttons.Start ==
                        ButtonState.Pressed)
                    {
                        pIndex = (PlayerIndex)ip;
                        gameState = GameState.MainMenu;
                        IScreen s = new MainMenu();
                        AddScreen(s);
                        currentScreens[0].ScreenState = ScreenState.Hidden;
                    }
                }
            }
            // The clouds move left at 21 px/s; a 1280 px image takes about 61 seconds to scroll
            // off.
            if (gameState == GameState.MainMenu || gameState == GameState.StartScreen)
            {
                // draw clouds
                cloudPos.X -= CLOUD_SPEED * (float)gameTime.ElapsedGameTime.TotalSeconds;
                cloudRec = new Rectangle((int)cloudPos.X, 0, viewPort.Width, viewPort.Height);

                // Once the current image is fully off screen, the cycle moves on (0 to 1 to 2 to
                // 0) and the position resets, so the image drawn to its right becomes the current
                // one without a jump.
                if (cloudRec.Right < viewPort.Bounds.Left)
                {
                    cloud = (cloud < 2) ? cloud + 1 : 0;
                    cloudRec.Location = new Point(viewPort.Bounds.Left,0);
                    cloudPos = Vector2.Zero;
                }
            }

            // Count is read on each pass, so screens added during the loop are processed this
            // frame; removing a screen shifts the next one into this index, so that screen waits
            // until the next frame.
            for (int i = 0; i < currentScreens.Count; i++)
            {
                #region Current Screen
                IScreen screen = currentScreens[i];

                // Update the top screen
                screen.Update(gameTime);

                #region Screen On
                // if the top screen is transitioning on
                if (screen.ScreenState == ScreenState.TransitionOn)
                {
                    // Each screen coming on starts with its first entry highlighted.
                    menuSelector.valueInt = 0;
                    // Fade-in adds 5 alpha per frame while alpha is at most 250: from 0 it reaches
                    // 255 after 51 frames and turns Active on the next frame.
                    if (screen.TransitionType == TransitionType.FadeInFadeOut &&
                        screen.Color.A <= 250)
                        screen.Color = new Color(screen.Color.R, screen.Color.G, screen.Color.B, screen.Color.A + 5);

                    else
                    {
                        // transition to active state
                        screen.ScreenState = ScreenState.Active;

                        // Places the selector on the first entry: one selector height below the
                        // top-left of the title-safe area, or for popups centred at 20% of the
                        // height plus five scaled lines, which is where BattleIntroPopUp-style
                        // layouts put entries.
                        if (screen.MenuEntries.Count > 0)
                        {
                            if (!screen.IsPopUp)
                                menuSelector.Set(new Vector2(viewPort.TitleSafeArea.Left, viewPort.TitleSafeArea.Top + menuSelector.Rectangle.Height));
                            else
                                menuSelector.Set(new Vector2(viewPort.TitleSafeArea.Center.X - (menuSelector.Rectangle.Width * 0.5f), (percentHeight * 20f) + (font.LineSpacing * FONT_SCALE) * 5));
                        }
                    }
                }
                #endregion

                #region Screen Update
                // if the top screen is active
                else if (screen.ScreenState == ScreenState.Active)
                {
                    // Down or up on the D-pad, or the left stick past 0.4, moves the selection
                    // once per StepTime, playing a sound and resetting the timer.
                    if (screen.MenuEntries.Count > 0)
                    {
                        #region Input
                        // Check for input.
                        if (elapsedGameTime > menuSelector.StepTime &&
                            (gamePadState.DPad.Down == ButtonState.Pressed ||
                            gamePadState.ThumbSticks.Left.Y < -.4f))
                        {
                            Cue cue = GameManager.soundBank.GetCue("set");
                            cue.Play();
                            menuSelector.valueInt++;
                            menuSelector.StepDown();
                            elapsedGameTime = 0;
                        }

                        if (elapsedGameTime > menuSelector.StepTime &&
                            (gamePadState.DPad.Up == ButtonState.Pressed ||
                            gamePadState.ThumbSticks.Left.Y > .4f))
                        {
                            Cue cue = GameManager.soundBank.GetCue("set");
                            cue.Play();
                            menuSelector.valueInt--;
                            menuSelector.StepUp();
                            elapsedGameTime = 0;
                        }

                        // Selection wraps: with 3 entries, moving up from 0 gives -1, which
                        // becomes 2 with the selector at the third entry's position; moving past 2
                        // returns to 0.
                        if (menuSelector.valueInt < 0)
                        {
                            if (!screen.IsPopUp)
                                menuSelector.Set(new Vector2(viewPort.TitleSafeArea.Left, viewPort.TitleSafeArea.Top + (menuSelector.Rectangle.Height * screen.MenuEntries.Count)));
                            else
                                menuSelector.Set(new Vector2(viewPort.TitleSafeArea.Center.X - (menuSelector.Rectangle.Width * 0.5f), (percentHeight * 20f) + (font.LineSpacing * FONT_SCALE) * (4 + screen.MenuEntries.Count)));
                            menuSelector.valueInt = screen.MenuEntries.Count - 1;
                        }
                        else if (menuSelector.valueInt > screen.MenuEntries.Count - 1)
                        {
                            menuSelector.valueInt = 0;
                            if (!screen.IsPopUp)
                                menuSelector.Set(new Vector2(viewPort.TitleSafeArea.Left, viewPort.TitleSafeArea.Top + menuSelector.Rectangle.Height));
                            else
                                menuSelector.Set(new Vector2(viewPort.TitleSafeArea.Center.X - (menuSelector.Rectangle.Width * 0.5f), (percentHeight * 20f) + (font.LineSpacing * FONT_SCALE) * 5));
                        }
                        #endregion
                    }

                    // A button pressed and not held down
                    if (gamePadState.Buttons.A == ButtonState.Pressed &&
                        previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        // A fresh A press triggers the highlighted entry and starts closing the
                        // screen; APress is still called when there are no entries.
                        if (screen.MenuEntries.Count > 0)
                        {
                            Cue sound = GameManager.soundBank.GetCue("bing2");
                            sound.Play();
                            screen.MenuEntries[menuSelector.valueInt].OnSelected();
                            screen.ScreenState = ScreenState.TransitionOff;
                        }
                        screen.APress();
                    }

                    // A fresh B press closes only popups or screens marked skippable.
                    if (gamePadState.Buttons.B == ButtonState.Pressed &&
                        previousGamePadState.Buttons.B == ButtonState.Released &&
                        (screen.IsPopUp || screen.IsSkippable))
                    {
                        screen.ScreenState = ScreenState.TransitionOff;
                    }
                }
                #endregion

                #region Screen Off
                // if the top screen is transitioning off
                else if (screen.ScreenState == ScreenState.TransitionOff)
                {
                    // Fade-out removes 5 alpha per frame while alpha is at least 5, so 255 falls
                    // to 0 in 51 frames before the screen turns Hidden.
                    if (screen.TransitionType == TransitionType.FadeInFadeOut &&
                       screen.Color.A >= 5)
                        screen.Color = new Color(screen.Color.R, screen.Color.G, screen.Color.B, screen.Color.A - 5);

                    else
                    {
                        // transition to hidden state
                        screen.ScreenState = ScreenState.Hidden;
                    }
                }
                #endregion

                #region Screen Remove
                // if screen is hidden remove it and exit loop
                else if (screen.ScreenState == ScreenState.Hidden)
                {
                    // OnHide runs before removal so the screen can change gameState or push the
                    // next screen.
                    screen.OnHide();
                    currentScreens.Remove(screen);
                    currentScreens.TrimExcess();
                }
                #endregion
                #endregion
            }

            // Stored after all screens have read input, so the next frame's edge checks compare
            // with this frame.
            menuSelector.Update(gameTime);

            previousGamePadState = gamePadState;

            base.Update(gameTime);
        }

        /// <summary>
        /// LoadContent runs before the screen joins the list, and the shown screens set their
        /// starting state there through Initialize.
        /// </summary>
        public static void AddScreen(IScreen screen)
        {
            screen.LoadContent(content);
            currentScreens.Add(screen);
        }

        /// <summary>
        /// Pushes the opening screen for a new game; gameState is not changed here.
        /// </summary>
        public static void NewSession()
        {
            session = new Session(viewPort, content);
            IScreen s = new GameBeginningScreen();
            AddScreen(s);
        }

        public static void LoadSession(SaveGameData data)
        {
            // Builds the session from saved data and goes straight into play.
            session = new Session(viewPort, content, data);
            gameState = GameState.Session;
        }

        /// <summary>
        /// This is called when the game component should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            // draw current session
            if (gameState == GameState.Session || gameState == GameState.Pause)
            {
                // Drawn before the batch opens, and also while paused, so popups appear over the
                // frozen session.
                session.Draw(spriteBatch, gameTime, font);
            }

            spriteBatch.Begin();

            // draw background
            if (gameState == GameState.MainMenu || gameState == GameState.StartScreen)
            {
                // The grass and two side-by-side cloud images are drawn only while a screen is
                // present.
                if (currentScreens.Count > 0)
                {
                    spriteBatch.Draw(bgGrass, viewRec, Color.White);
                    spriteBatch.Draw(clouds[cloud], cloudRec, Color.White);
                    int c = (cloud < 2) ? cloud + 1 : 0;
                    spriteBatch.Draw(clouds[c], new Rectangle(cloudRec.Right, 0, cloudRec.Width, cloudRec.Height), Color.White);
                }
            }

            // For each screen: popup backdrop, selector, content, skip prompt, and for fading
            // screens a black overlay whose alpha is 255 minus the screen's, so alpha 0 hides the
            // scene and 255 shows it fully.
            foreach (IScreen screen in currentScreens)
            {
                // draw popup
                if (screen.IsPopUp)
                {
                    // The backdrop is a square 90% of the viewport height, centred by using the
                    // texture centre as the origin.
                    spriteBatch.Draw(bgPopUp, new Rectangle(viewPort.Bounds.Center.X,viewPort.Bounds.Center.Y,(int)(percentHeight*90f),(int)(percentHeight*90f)), null, Color.White,0,new Vector2(bgPopUp.Width*.5f, bgPopUp.Height*.5f),SpriteEffects.None,.2f);
                    spriteBatch.Draw(buttonIconB, new Rectangle((int)(percentWidth * 65), (int)(percentHeight * 70), (int)(percentWidth * 5), (int)(percentWidth * 5)), Color.White);
                }

                // draw menu selector
                if (currentScreens.Count > 0 &&
                    currentScreens[currentScreens.Count - 1].ScreenState == ScreenState.Active &&
                    currentScreens[currentScreens.Count - 1].MenuEntries.Count>0)
                {
                    // Drawn only when the last screen is Active and has entries.
                    menuSelector.Draw(gameTime, spriteBatch);
                }

                // draw screen
                screen.DrawScreen(spriteBatch, viewPort, font);

                //draw skippable button
                if (screen.IsSkippable)
                {
                    // The B icon and the word Skip are placed left of 75% and 82% of the width by
                    // the scaled width of Skip.
                    spriteBatch.Draw(buttonIconB, new Rectangle((int)(percentWidth * 75f-(int)(font.MeasureString("Skip").X*FONT_SCALE)), (int)(percentHeight * 80f), (int)(percentWidth * 5f), (int)(percentWidth * 5f)), Color.White);
                    spriteBatch.DrawString(font, "Skip", new Vector2(percentWidth * 82f - (int)(font.MeasureString("Skip").X * FONT_SCALE), (percentHeight * 80f) + (font.LineSpacing * FONT_SCALE * .5f)), Color.White);
                }

                // draw overlay to conceal scene
                if (screen.TransitionType == TransitionType.FadeInFadeOut) spriteBatch.Draw(bgBlack, viewRec, new Color(255, 255, 255, 255 - screen.Color.A));
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }

        protected override void UnloadContent()
        {
            font = null;
            session = null;
            // Empties the screen list; this also runs from Update when the game exits.
            if (currentScreens != null) currentScreens.RemoveRange(0, currentScreens.Count);
            base.UnloadContent();
        }
        #endregion
    }
}
