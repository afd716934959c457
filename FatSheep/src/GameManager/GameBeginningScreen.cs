/*
 * Shows the opening story as centered orange lines that scroll up the screen, then asks to leave
 * once the text has passed the top. DrawScreen fixes the start point at the title-safe center on
 * its first call and sets doneScrolling when the bottom of the text is above scrollLimit; Update
 * moves that start point up and, on the first frame it sees doneScrolling, moves the screen to
 * TransitionOff. Initialize, called from LoadContent, resets this scroll state, starts the
 * "bgSoft" music and makes the screen color transparent; OnHide puts the game into the Session
 * state.
 */
using System;
using System.Collections.Generic;
using FatSheep;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace GameManager
{
    class GameBeginningScreen : IScreen
    {
        #region fields
        private const float FONT_SCALE = 1.8f;
        private List<IMenuEntry> menuEntries;
        private string title = "";
        private ScreenState screenState;
        private TransitionType transitionType;
        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Black;
        private bool isPopUp;
        private bool isSkippable;
        #endregion

        #region properties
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

        #region text
        string[] introText = new string[]
        {
            "There was a Sheep Master who had a flock of sheep.",
            "He loved his sheep very much.",
            "So much so, that he let them graze freely throughout the vast land.",
            "However, wolves came to hunt the sheep.",
            " ",
            "When the Sheep Master heard his sheep were in danger,",
            "He sent a shepherd to go out to all the land",
            "and call to the sheep, so that they might follow him.",
            "He could lead the sheep to safe pins and ward off hungry wolves.",
            " ",
            "When all the land was searched and all sheep called,",
            "the shepherd could return the flock to the Sheep Master."
        };

        #endregion

        public GameBeginningScreen()
        {

        }

        #region methods
        public void LoadContent(ContentManager content)
        {
            menuEntries = new List<IMenuEntry>();
            Initialize();
        }

        public void UnloadContent()
        {
            // Empties the entries; menuEntries is only created in LoadContent, so this must not
            // run before it.
            menuEntries.RemoveRange(0, menuEntries.Count);
        }

        public void APress()
        {
            // Only raises IsSkippable; within this class only Initialize lowers it again.
            isSkippable = true;
        }
        public void Initialize()
        {
            screenState = ScreenState.TransitionOn;
            GameManager.PlayBG("bgSoft");
            // Color is a struct, so this sets the field's own alpha to zero while keeping its
            // black RGB.
            color.A = 0;

            centerSet = false;
            doneScrolling = false;
            transitionOffStarted = false;
            scrollLimit = -25.0f;
            isSkippable = false;
        }

        public void OnHide()
        {
            GameManager.gameState = GameState.Session;
        }
        #endregion

        Vector2 center;
        bool centerSet;

        bool doneScrolling;
        bool transitionOffStarted;

        float scrollLimit;

        public void Update(GameTime gameTime)
        {
            // Moves the text up 20 pixels per second of elapsed time, independent of frame rate;
            // it waits for centerSet because the start point exists only after the first
            // DrawScreen.
            if (centerSet)
                center.Y -= (float)gameTime.ElapsedGameTime.TotalSeconds * 20;
            // transitionOffStarted makes this a one-shot. Without it the screen would be pushed back
            // to TransitionOff on every frame after scrolling ends.
            if (doneScrolling && !transitionOffStarted)
            {
                screenState = ScreenState.TransitionOff;
                transitionOffStarted = true;
            }
        }

        public float getCenterXTextPos(string str, SpriteFont font, float scale, Rectangle rec)
        {
            // Half the scaled width is taken from the rectangle's center: a 300-pixel string at
            // scale 1.8 is 270 half-wide, so with a center of 640 it starts at X 370.
            float stringWidth = font.MeasureString(str).X * 0.5f * scale;
            return rec.Center.X - stringWidth;
        }

        /// <summary>
        /// The story starts at the middle of the screen and is drawn line by line from center,
        /// which Update moves up. Scrolling is done once the last line has passed scrollLimit.
        /// </summary>
        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            if (!centerSet)
            {
                // The viewport is given only to DrawScreen, so the start point is captured here on
                // the first draw.
                center = new Vector2(viewPort.TitleSafeArea.Center.X, viewPort.TitleSafeArea.Center.Y);
                centerSet = true;
            }

            Vector2 position = center;
            foreach (string line in introText)
            {
                position.X = getCenterXTextPos(line, font, FONT_SCALE, viewPort.TitleSafeArea);
                spriteBatch.DrawString(font, line, position, Color.Orange, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);
                position.Y += font.LineSpacing * FONT_SCALE;
            }

            // position.Y now lies one scaled line below the last line of text.
            if (position.Y < scrollLimit)
                doneScrolling = true;
        }

    }
}
