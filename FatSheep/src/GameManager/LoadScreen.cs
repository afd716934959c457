/*
 * A screen shown while a saved game is loaded from storage, which then either starts the saved
 * session or returns to the main menu. LoadContent calls Initialize, which starts a transition
 * from alpha 0 and asks GameManager.storage to load for the controlling pad. Update polls the
 * storage flags: a finished, successful load starts the screen closing, while a failure makes it
 * skippable so B can dismiss it. When GameManager hides the screen, OnHide loads the session from
 * storage.saveData on success or pushes a new MainMenu on failure. DrawScreen shows the title, the
 * storage status text and any entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace GameManager
{
    /// <summary>
    /// Simple loading screen that is display when storage device prompt shows up.
    /// </summary>
    class LoadScreen : IScreen
    {
        string title = "Load Game";
        List<IMenuEntry> menuEntries;
        ScreenType screenType = ScreenType.Menu;
        ScreenState screenState;
        TransitionType transitionType;

        const float FONT_SCALE = 1.8f;

        Color color = Color.Black;

        bool isPopUp = false;
        bool isSkippable = false;
        /// <summary>
        /// Ensures the load result is acted on once, not re-applied every frame.
        /// </summary>
        bool finishedLoading = false;

        #region Properties
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public List<IMenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        public ScreenState ScreenState
        {
            get { return screenState; }
            set { screenState = value; }
        }
        public TransitionType TransitionType
        {
            get { return transitionType; }
            set { transitionType = value; }
        }
        public ScreenType ScreenType
        {
            get { return screenType; }
            set { screenType = value; }
        }
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        public bool IsPopUp
        {
            get { return isPopUp; }
            set { isPopUp = value; }
        }
        public bool IsSkippable
        {
            get { return isSkippable; }
            set { isSkippable = value; }
        }
        #endregion

        public LoadScreen()
        {

        }

        public void LoadContent(ContentManager content)
        {
            menuEntries = new List<IMenuEntry>();
            Initialize();
        }

        public void UnloadContent()
        {
            menuEntries.RemoveRange(0, menuEntries.Count);
        }

        public void APress()
        {
        }

        public void Initialize()
        {
            screenState = ScreenState.TransitionOn;
            // Alpha starts at 0 for the fade-in.
            color.A = 0;

            // load saved game
            GameManager.storage.LoadGame(GameManager.pIndex);
        }

        public void OnHide()
        {
            // Nothing happens unless storage reports a finished load.
            if (GameManager.storage.isLoading && GameManager.storage.isFinished)
            {
                if (GameManager.storage.isSuccessful)
                {
                    GameManager.LoadSession(GameManager.storage.saveData);
                }
                else
                {
                    IScreen s = new MainMenu();
                    GameManager.AddScreen(s);
                    // Restores the menu state so the cloud background and menu handling resume.
                    GameManager.gameState = GameState.MainMenu;
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            // On success the screen closes itself; on failure it waits for the player to press B.
            if (GameManager.storage.isLoading && GameManager.storage.isFinished && !finishedLoading)
            {
                if (GameManager.storage.isSuccessful)
                {
                    screenState = ScreenState.TransitionOff;
                }
                else
                {
                    isSkippable = true;
                }
                finishedLoading = true;
            }
        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos,float scale)
        {
            sb.DrawString(f, str, new Vector2(pos.X + (scale * 2f), pos.Y + (scale * 2f)), Color.Black, 0,Vector2.Zero, scale, SpriteEffects.None, 0);
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            // draw title
            Vector2 p;
            p = new Vector2(viewPort.TitleSafeArea.Left, viewPort.TitleSafeArea.Top);

            if (title != "")
            {
                // The title is right-aligned: its width at scale 2 is taken from the right edge of
                // the title-safe area.
                p.X = viewPort.TitleSafeArea.Right - font.MeasureString(title).X * 2f;
                DrawStringDouble(spriteBatch, font, title, p, 2f);
            }

            // draw status
            DrawStringDouble(spriteBatch, font, GameManager.storage.infoText, new Vector2(viewPort.Bounds.Center.X, viewPort.Bounds.Center.Y), 1.4f);

            // draw menu options
            p.X = viewPort.TitleSafeArea.Left;
            foreach (IMenuEntry menuEntry in menuEntries)
            {
                // Entries are stacked one scaled line below the previous position, starting under
                // the title row.
                p.Y += font.LineSpacing * FONT_SCALE; 
                DrawStringDouble(spriteBatch, font, menuEntry.Name, p, FONT_SCALE);
            }
        }
    }
}
