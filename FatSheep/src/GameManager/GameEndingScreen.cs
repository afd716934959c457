/*
 * Shows the closing story text as a screen that starts in TransitionOn, scrolls its content upward
 * and then leaves for the start screen. LoadContent builds an empty entry list and calls
 * Initialize, which resets the scroll flags, starts the soft background track and makes the screen
 * color fully transparent. Each Update moves the scroll center up once a center has been set, and
 * switches to TransitionOff a single time after scrolling ends. OnHide then queues a fresh
 * StartScreen and sets the global game state to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameManager
{
    partial class GameEndingScreen : IScreen
    {
        private List<IMenuEntry> menuEntries;
        /// <summary>
        /// Ending text, one string per line; the single-space entries separate the paragraphs.
        /// </summary>
        private String[] endText = new String[]{
            "Finally, the shepherd finished searching the land.",
            "He saved all the sheep that he could,",
            "and he brought them back to the Sheep Master's pin.",
            "The sheep were safe and given all the nourishment they needed.",
            " ",
            "When the Sheep Master was reunited with his flock,",
            "he was pleased to see the sheep that returned to him.",
            "The Sheep Master then banished all wolves from the land",
            "and the sheep were able to graze freely once again.",
            " ",
            "Without fear of wolves, the sheep lived forever more.",
            "And the shepherd never left their side.",
            " ",
            " ",
            " ",
            "The End"
        };
        private string title = "";
        private ScreenState screenState;
        private TransitionType transitionType;
        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Black;
        private bool isPopUp;
        private bool isSkippable;
        private Vector2 center;
        /// <summary>
        /// Update leaves center alone until this is true, so scrolling waits until a starting
        /// position has been set.
        /// </summary>
        private bool centerSet;
        private bool doneScrolling;
        private bool transitionOffStarted;
        private float scrollLimit;
        private const float FONT_SCALE = 1.8f; //scaled for XBOX360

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
            set { screenState = value; }
            get { return screenState; }
        }

        public TransitionType TransitionType
        {
            set { transitionType = value; }
            get { return transitionType; }
        }

        public ScreenType ScreenType
        {
            set { screenType = value; }
            get { return screenType; }
        }

        public Color Color
        {
            set { color = value; }
            get { return color; }
        }

        public bool IsPopUp
        {
            set { isPopUp = value; }
            get { return isPopUp; }
        }

        public bool IsSkippable
        {
            set { isSkippable = value; }
            get { return isSkippable; }
        }

        public GameEndingScreen()
        {
        }

        public void LoadContent(ContentManager content)
        {
            // The list is created here rather than in the constructor, so UnloadContent must not
            // run before LoadContent.
            menuEntries = new List<IMenuEntry>();

            Initialize();
        }

        public void UnloadContent()
        {
            // Clears every entry; on an empty list the count is 0 and the call removes nothing.
            menuEntries.RemoveRange(0, menuEntries.Count);
        }

        public void APress()
        {
            // Pressing A only marks the screen as skippable; Initialize clears the flag again.
            isSkippable = true;
        }

        public void Initialize()
        {
            screenState = ScreenState.TransitionOn;
            GameManager.PlayBG("bgSoft");
            // Alpha 0 makes the black screen color fully transparent at the start of the
            // transition.
            color.A = 0;

            // Resetting these flags lets the same instance play the ending again after a fresh
            // Initialize.
            centerSet = false;
            doneScrolling = false;
            transitionOffStarted = false;
            scrollLimit = -25;
            isSkippable = false;
        }

        public void OnHide()
        {
            // Control returns to a newly built start screen rather than a reused one.
            IScreen pop = new StartScreen();
            GameManager.AddScreen(pop);
            GameManager.gameState = GameState.StartScreen;
        }

        public void Update(GameTime gameTime)
        {
            if (centerSet)
            {
                // Scrolls upward at 20 units per second, scaled by frame time so the speed does
                // not follow the frame rate; at 60 frames per second each step is about 0.33.
                center.Y -= (float)gameTime.ElapsedGameTime.TotalSeconds * 20;
            }
            // transitionOffStarted guards a one-time switch to TransitionOff, so later Updates do
            // not restart the exit transition.
            if (doneScrolling && !transitionOffStarted)
            {
                screenState = ScreenState.TransitionOff;
                transitionOffStarted = true;
            }
        }

        public float getCenterXTextPos(String str, SpriteFont font, float scale, Rectangle rec)
        {
            // Subtracts half the scaled text width from the rectangle's center: a string 50 wide
            // at scale 2, centered on X 640, starts at X 590.
            float f = font.MeasureString(str).X * .5f * scale;
            return rec.Center.X - f;
        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, String str, Vector2 pos, float scale)
        {
            //Draw shadow first
            sb.DrawString(f, str, new Vector2(pos.X + scale * 2, pos.Y + scale * 2), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            // Drawn second so the orange text covers its black shadow, which is offset down and
            // right by twice the scale (4 pixels at scale 2).
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

    }
}
