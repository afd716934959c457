/*
 * Pop-up pause menu that slides down over the game and shows the levels cleared and total sheep
 * passed to its constructor, with two choices below them. LoadContent builds the entries, Resume
 * first and a ToMainMenu entry renamed Exit Game second, then calls Initialize, which starts the
 * transition and sets the paused game state. When the screen is hidden, OnHide checks which entry
 * was selected. Resume returns to the session, and Exit Game opens an ExitGameConfirm screen
 * carrying the same totals.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace GameManager
{
    class PauseMenu : IScreen
    {
        string title = "Paused";
        TransitionType transitionType = TransitionType.SlideDown;
        ScreenType screenType = ScreenType.Menu;
        Color color = Color.Orange;
        bool isPopUp = true;
        List<IMenuEntry> menuEntries = null;
        ScreenState screenState = ScreenState.Hidden;
        bool isSkippable = false;
        private const float FONT_SCALE = 1.8f;
        private int levelsComplete;
        private int sheepRescued;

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

        public PauseMenu(int levels, int sheep)
        {
            levelsComplete = levels;
            sheepRescued = sheep;
        }

        public void LoadContent(ContentManager content)
        {
            menuEntries = new List<IMenuEntry>();
            IMenuEntry entry = new Resume();
            menuEntries.Add(entry);
            IMenuEntry exit = new ToMainMenu();
            exit.Name = "Exit Game";
            // The order matters, because OnHide reads index 0 as resume and index 1 as exit.
            menuEntries.Add(exit); 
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
            
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            if (menuEntries[0].IsSelected)   // Continue
            {
                GameManager.gameState = GameState.Session;
                return;
            }
            if (menuEntries[1].IsSelected) // Exit game
            {
                // The game state stays Pause here, so the confirm screen opens while the game is
                // still paused.
                IScreen confirm = new ExitGameConfirm(levelsComplete,sheepRescued);
                GameManager.AddScreen(confirm);
                return;
            }
            // If neither entry is selected, the game also returns to the session.
            GameManager.gameState = GameState.Session;
        }

        /// <summary>
        /// Nothing on this screen changes from frame to frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
        }


        public float getCenterXTextPos(string str, SpriteFont font, float scale, Rectangle rec)
        {
            float centerX = (font.MeasureString(str).X * .5f) * scale;
            return rec.Center.X - centerX;
        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {
            sb.DrawString(f, str, new Vector2(pos.X + (scale * 2), pos.Y + (scale * 2)), Color.Black, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            sb.DrawString(f, str, pos, Color.Orange, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            // Layout example with LineSpacing 20 on a 720 px viewport: the title is at 144, Levels
            // Cleared at 144 + 72 = 216, Total Sheep at 252, then a blank step to 288, and the two
            // entries at 324 and 360.
            float percentHeight= viewPort.Height * 0.01f;
            Vector2 screenPos = new Vector2();
            screenPos.X = getCenterXTextPos(title, font, 2.0f, viewPort.TitleSafeArea);
            screenPos.Y = percentHeight * 20.0f;
            DrawStringDouble(spriteBatch, font, title, screenPos, 2.0f);


            screenPos.X = getCenterXTextPos("Levels Cleared:  " + levelsComplete.ToString(), font, FONT_SCALE, viewPort.TitleSafeArea);
            screenPos.Y += (font.LineSpacing * FONT_SCALE) * 2;
            // The statistics are drawn in black with no shadow, while the title is orange over a
            // black shadow.
            spriteBatch.DrawString(font, "Levels Cleared:  " + levelsComplete.ToString(), screenPos, Color.Black, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);

            screenPos.X = getCenterXTextPos("Total Sheep:  " + sheepRescued.ToString(), font, FONT_SCALE, viewPort.TitleSafeArea);
            screenPos.Y += font.LineSpacing * FONT_SCALE;
            spriteBatch.DrawString(font, "Total Sheep:  " + sheepRescued.ToString(), screenPos, Color.Black, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);


            screenPos.Y += font.LineSpacing * FONT_SCALE;

            foreach (IMenuEntry entry in menuEntries)
            {
                // Each entry is centred on its own width, so names of different lengths share a
                // centre line instead of a left edge.
                screenPos.X = getCenterXTextPos(entry.Name, font, FONT_SCALE, viewPort.TitleSafeArea);
                screenPos.Y += font.LineSpacing * FONT_SCALE;

                spriteBatch.DrawString(font, entry.Name, screenPos, entry.Color, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);
            }
        }

    }
}
