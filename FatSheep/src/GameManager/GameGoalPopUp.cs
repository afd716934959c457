/*
 * Shows a pop-up that states the win condition and keeps the game paused while it is open.
 * LoadContent creates an empty entry list and calls Initialize, which makes the screen Active at
 * once and sets the global state to Pause; OnHide restores Session. DrawScreen centers a shadowed
 * title, word-wraps the goal text into a column beneath it, and lists any menu entries below that.
 * Pressing A does nothing here, and Update has no work to do.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    class GameGoalPopUp : IScreen
    {
        private List<IMenuEntry> menuEntries;
        private string title = "To Win";
        private ScreenState screenState;
        private TransitionType transitionType = TransitionType.SlideDown;
        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Orange;
        private bool isPopUp = true;
        private bool isSkippable;
        private const float FONT_SCALE = 1.5f;

        private Color titleColor = Color.Orange;
        private String text = "Your adventure is finished when all the land has been searched and all the sheep found.  You must CLEAR ALL LEVELS.";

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

        public GameGoalPopUp()
        {
        }

        public void LoadContent(ContentManager content)
        {
            menuEntries = new List<IMenuEntry>();
            Initialize();
        }

        public void UnloadContent()
        {
            // The guard skips RemoveRange when the list is already empty.
            if (menuEntries.Count > 0)
                menuEntries.RemoveRange(0, menuEntries.Count);
        }

        public void APress()
        {

        }

        public void Initialize()
        {
            // Starts Active rather than TransitionOn.
            screenState = ScreenState.Active;
            // The game stays paused until OnHide runs and sets Session again.
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            GameManager.gameState = GameState.Session;
        }

        public void Update(GameTime gameTime)
        {
        }

        public float getCenterXTextPos(String str, SpriteFont font, float scale, Rectangle rec)
        {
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
            // percentHeight is one percent of the viewport height. The wrap width is 70
            // height-units, 504px at 720p.
            float percentHeight = viewPort.Height / 100.0f;
            Vector2 origin = new Vector2();

            // The title is centered in the title-safe area at twice normal size, 20 percent of the
            // way down the viewport.
            origin.X = getCenterXTextPos(title, font, 2.0f, viewPort.TitleSafeArea);
            origin.Y = percentHeight * 20;
            DrawStringDouble(spriteBatch, font, title, origin, 2.0f);

            // The column's left edge is 35 height-units left of center, so the 70-unit wrap width
            // centers it: at 720p with a center of 640 it spans 388 to 892.
            origin.X = viewPort.TitleSafeArea.Center.X - percentHeight * 35;
            // This skips the title, which is two lines tall at scale 2, and the next step adds a
            // gap of one scaled body line; with LineSpacing 20 that is 40, then 30.
            origin.Y += font.LineSpacing * 2;

            origin.Y += font.LineSpacing * FONT_SCALE;
            // Splitting on single spaces turns a double space into an empty word, which is still
            // measured as one space wide.
            String[] words = text.Split(' ');
            float sum = 0;
            String str = "";
            for (int i = 0; i < words.Length; i++)
            {
                // Each word is measured together with its trailing space, so a line's width
                // includes the gap after its last word.
                float f = font.MeasureString(words[i] + " ").X * FONT_SCALE;
                // When the next word would pass the wrap width, the finished line is drawn and the
                // word starts a new line, with sum reset to that word's width.
                if (sum + f > percentHeight * 70)
                {
                    spriteBatch.DrawString(font, str, origin, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
                    origin.Y += font.LineSpacing * FONT_SCALE;
                    str = words[i] + " ";
                    sum = f;
                }
                else
                {
                    str += (words[i] + " ");
                    sum += f;
                }
            }
            // Flushes the last partial line, which the loop itself does not draw.
            if (sum > 0)
            {
                spriteBatch.DrawString(font, str, origin, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            }


            // Each menu entry takes one scaled line below the text, in the entry's own color and
            // without a shadow.
            foreach (IMenuEntry entry in menuEntries)
            {
                origin.Y += font.LineSpacing * FONT_SCALE;
                spriteBatch.DrawString(font, entry.Name, origin, entry.Color, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            }

        }
    }
}
