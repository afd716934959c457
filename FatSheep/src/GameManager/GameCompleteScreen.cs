/*
 * Pop-up end-of-game screen that shows the levels cleared and sheep saved passed to its
 * constructor, under a flashing title. LoadContent creates an empty entry list and calls
 * Initialize, which pauses the game through GameManager.gameState. Update toggles the title colour
 * on a timer, and DrawScreen stacks the text downward from 20% of the viewport height. OnHide
 * queues a GameEndingScreen and sets the main-menu state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace GameManager
{
    class GameCompleteScreen : IScreen
    {
        string title = "Complete!!!";
        ScreenType screenType = ScreenType.Menu;
        Color color = Color.Orange;
        bool isPopUp = true;
        List<IMenuEntry> menuEntries = null;
        ScreenState screenState = ScreenState.Hidden;
        TransitionType transitionType = TransitionType.None;
        bool isSkippable = false;
        /// <summary>
        /// Flash period of the title colour, in milliseconds.
        /// </summary>
        int tick = 200;
        int elapsedTime = 0;
        private const float FONT_SCALE = 1.8f;
        Color titleColor = Color.Orange;
        private int levelsComplete;
        private int sheepSaved;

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

        public GameCompleteScreen(int levels, int sheep)
        {
            levelsComplete = levels;
            sheepSaved = sheep;
        }

        public void LoadContent(ContentManager content)
        {
            menuEntries = new List<IMenuEntry>();
            Initialize();
        }

        public void UnloadContent()
        {
            // menuEntries is null until LoadContent has run.
            menuEntries.RemoveRange(0, menuEntries.Count);
        }

        /// <summary>
        /// Empty, so an A press changes nothing on this screen.
        /// </summary>
        public void APress()
        {
        }

        public void Initialize()
        {
            elapsedTime = 0;
            screenState = ScreenState.Active;
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            IScreen gameEnd = new GameEndingScreen();
            GameManager.AddScreen(gameEnd);
            GameManager.gameState = GameState.MainMenu;
        }

        public void Update(GameTime gameTime)
        {
            // The counter restarts at 0 instead of keeping the excess, so with 16 ms frames it
            // passes 200 on the 13th frame (208 ms), and each colour lasts about that long.
            elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
            if (elapsedTime > tick)
            {
                elapsedTime = 0;
                // Any colour other than black turns black, so the title alternates between orange
                // and black; while black it matches its own shadow.
                titleColor = (titleColor == Color.Black) ? Color.Orange : Color.Black;
            }
        }

        public float getCenterXTextPos(string str, SpriteFont font, float scale, Rectangle rec)
        {
            // This is half the scaled text width: a 100 px string at scale 1.8 gives 90, so the
            // text starts 90 px left of the rectangle's centre and ends 90 px right of it.
            float centerX = (font.MeasureString(str).X * .5f) * scale;
            return rec.Center.X - centerX;
        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {
            // The black copy is offset by twice the scale, 4 px at scale 2, to act as a drop
            // shadow drawn before the text in the flashing title colour.
            sb.DrawString(f, str, new Vector2(pos.X + (scale * 2), pos.Y + (scale * 2)), Color.Black, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            sb.DrawString(f, str, pos, titleColor, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            float percentHeight = viewPort.Height / 100.0f;
            Vector2 screenPos = new Vector2();
            // The title is measured at scale 2 so the centring matches how DrawStringDouble draws
            // it.
            screenPos.X = getCenterXTextPos(title, font, 2.0f, viewPort.TitleSafeArea);
            screenPos.Y = percentHeight * 20.0f;
            DrawStringDouble(spriteBatch, font, title, screenPos, 2.0f);
            // Layout example with LineSpacing 20 on a 720 px viewport: the title is at 144, two
            // line gaps bring Y to 184, then 36 px steps place Levels Cleared at 256 and Sheep
            // Saved at 292.
            screenPos.Y += font.LineSpacing * 2;

            screenPos.Y += font.LineSpacing * FONT_SCALE;

            screenPos.X = getCenterXTextPos("Levels Cleared:  " + levelsComplete.ToString(), font, FONT_SCALE, viewPort.TitleSafeArea);
            screenPos.Y += font.LineSpacing * FONT_SCALE;
            spriteBatch.DrawString(font, "Levels Cleared:  " + levelsComplete.ToString(), screenPos, Color.Orange, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None,0f);

            screenPos.X = getCenterXTextPos("Sheep Saved:  " + sheepSaved.ToString(), font, FONT_SCALE, viewPort.TitleSafeArea);
            screenPos.Y += font.LineSpacing * FONT_SCALE;
            spriteBatch.DrawString(font, "Sheep Saved:  " + sheepSaved.ToString(), screenPos, Color.Orange, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);



            // LoadContent leaves this list empty, so the loop draws nothing unless entries are
            // added through MenuEntries; entries are not centred and keep the last X.
            foreach (IMenuEntry entry in menuEntries)
            {
                screenPos.Y += font.LineSpacing * FONT_SCALE;

                spriteBatch.DrawString(font, entry.Name, screenPos, entry.Color, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);
            }
        }

    }
}
