/*
 * A confirmation pop-up shown during pause. The constructor stores a level count and a sheep
 * count. LoadContent builds a Continue entry at index 0 and a Quit Game entry at index 1, then
 * Initialize sets TransitionOn and puts gameState in Pause. DrawScreen centres the title, two
 * prompt lines and each entry. OnHide routes by which entry is selected: it rebuilds a PauseMenu
 * with the stored counts, switches to a new StartScreen, or returns to Session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameManager
{
    /// <summary>
    /// Confirmation pop-up shown from pause. It carries the level and sheep counts only so that a
    /// new PauseMenu can be rebuilt with them.
    /// </summary>
    class ExitGameConfirm : IScreen
    {
        private List<IMenuEntry> menuEntries;
        private string title = "Exit Game?";
        private ScreenState screenState;
        /// <summary>
        /// This pop-up slides down and is flagged as a pop-up from its declaration, unlike the
        /// full-screen credits page.
        /// </summary>
        private TransitionType transitionType = TransitionType.SlideDown;
        private ScreenType screenType = ScreenType.Menu;
        /// <summary>
        /// This is the screen's own colour. Entries are drawn in each entry's own Color instead.
        /// </summary>
        private Color color = Color.Orange;
        private bool isPopUp = true;
        private bool isSkippable;
        /// <summary>
        /// The two counts are read only in OnHide, where they are passed unchanged to a new
        /// PauseMenu.
        /// </summary>
        private int levelsComplete;
        private int sheepRescued;
        private const float FONT_SCALE = 1.8f;//scaled for XBOX360

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public List<IMenuEntry> MenuEntries
        {
            get{ return menuEntries; }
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

        /// <summary>
        /// The counts are copied without any checks, so any int values pass straight through to the
        /// rebuilt PauseMenu.
        /// </summary>
        public ExitGameConfirm(int levels, int sheep)
        {
            levelsComplete = levels;
            sheepRescued = sheep;
        }

        public void LoadContent(ContentManager content)
        {
            // Index order matters here. OnHide treats entry 0 as Continue and entry 1 as Quit.
            menuEntries = new List<IMenuEntry>();

            IMenuEntry entry = new Resume();
            // This overrides the entry's default name. DrawScreen measures and centres this
            // string.
            entry.Name = "Continue";
            menuEntries.Add(entry);

            entry = new ToMainMenu();
            entry.Name = "Quit Game";
            menuEntries.Add(entry);

            // Initialize runs after both entries exist, because OnHide indexes positions 0 and 1.
            Initialize();
        }

        public void UnloadContent()
        {
            // This clears the list but keeps it. OnHide reads indexes 0 and 1, so it must run
            // before this clear.
            menuEntries.RemoveRange(0, menuEntries.Count);
        }


        public void APress()
        {

        }

        public void Initialize()
        {
            screenState = ScreenState.TransitionOn;
            // The session stays in Pause while the confirmation is shown.
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            // Continue reopens the pause menu with the counts that were saved. Quit goes to the
            // title screen. If neither entry is selected, the game returns straight to the
            // session.
            if (menuEntries[0].IsSelected)
            {
                // This branch leaves gameState untouched, so it stays at whatever was last set,
                // which is Pause from Initialize unless something else changed it.
                IScreen pop = new PauseMenu(levelsComplete, sheepRescued);
                GameManager.AddScreen(pop);
            }
            else if (menuEntries[1].IsSelected)
            {
                // A new StartScreen is pushed, and gameState moves to StartScreen alongside it.
                IScreen pop = new StartScreen();
                GameManager.AddScreen(pop);
                GameManager.gameState = GameState.StartScreen;
            }
            else
            {
                // With no selection, no screen is pushed, and only the state changes back to
                // Session.
                GameManager.gameState = GameState.Session;
            }
        }

        public void Update(GameTime gameTime)
        {
        }

        public float getCenterXTextPos(String str, SpriteFont font, float scale, Rectangle rec)
        {
            // This subtracts half the scaled width from the rectangle's centre. A title measuring
            // 120 at scale 2 is 240 wide, so with the centre at 640 it starts at 520.
            float f = font.MeasureString(str).X * .5f * scale;
            return rec.Center.X - f;
        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, String str, Vector2 pos, float scale)
        {
            //Draw shadow first
            sb.DrawString(f, str, new Vector2(pos.X + scale * 2, pos.Y + scale * 2), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            // Multiplying by 0.01 gives one percent of the viewport height. At 720px that is 7.2,
            // so the title's Y is 144.
            float percentHeight = viewPort.Height * 0.01f;
            Vector2 origin = new Vector2();

            origin.X = getCenterXTextPos(title, font, 2.0f, viewPort.TitleSafeArea);
            origin.Y = percentHeight * 20;
            DrawStringDouble(spriteBatch, font, title, origin, 2.0f);

            origin.X = getCenterXTextPos("Sure you want to quit?", font, FONT_SCALE, viewPort.TitleSafeArea);
            // The gap below the title is two scaled lines.
            origin.Y += font.LineSpacing * FONT_SCALE * 2;
            // The prompt lines are drawn in plain black with no shadow, unlike the title.
            spriteBatch.DrawString(font, "Sure you want to quit?", origin, Color.Black, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            
            origin.X = getCenterXTextPos("Confirm your decision.", font, FONT_SCALE, viewPort.TitleSafeArea);
            origin.Y += font.LineSpacing * FONT_SCALE;
            spriteBatch.DrawString(font, "Confirm your decision.", origin, Color.Black, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);

            // This leaves one blank scaled line before the entries, which are each centered
            // separately.
            origin.Y += font.LineSpacing * FONT_SCALE;
            foreach (IMenuEntry entry in menuEntries)
            {
                // Each entry is centred by its own measured width, so names of different lengths
                // share a centre line.
                origin.X = getCenterXTextPos(entry.Name, font, FONT_SCALE, viewPort.TitleSafeArea);
                origin.Y += font.LineSpacing * FONT_SCALE;
                // The colour comes from the entry itself, not from this screen's color field.
                spriteBatch.DrawString(font, entry.Name, origin, entry.Color, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            }

        }

    }
}
