/*
 * Shows a pop-up that explains the roadblock and how clearing levels lets the player pass it, with
 * the game paused while it is open. LoadContent makes an empty entry list and calls Initialize,
 * which makes the screen Active at once and sets the global state to Pause. OnHide sets Session
 * and then queues a GameGoalPopUp, so the win-condition pop-up follows this one and pauses the
 * game again in its own Initialize. DrawScreen centers a shadowed title and word-wraps the
 * explanation into a column below it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    class RoadBlockIntroPopUp : IScreen
    {
        private List<IMenuEntry> menuEntries;
        private string title = "Roadblocks";
        private ScreenState screenState;
        private TransitionType transitionType = TransitionType.SlideDown;
        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Orange;
        private bool isPopUp = true;
        private bool isSkippable;
        private const float FONT_SCALE = 1.5f;

        private Color titleColor = Color.Orange;
        private String text = "That fence in the road is blocking your path!  You must clear enough levels and then walk right through the roadblock.  CLEAR LEVELS by rescuing ALL SHEEP in a level IN ONE TRIP to that level.";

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

        public RoadBlockIntroPopUp()
        {
        }

        public void LoadContent(ContentManager content)
        {
            menuEntries = new List<IMenuEntry>();
            Initialize();
        }

        public void UnloadContent()
        {
            // RemoveRange is skipped when nothing is in the list.
            if(menuEntries.Count > 0)
                menuEntries.RemoveRange(0, menuEntries.Count);
        }

        public void APress()
        {

        }

        public void Initialize()
        {
            // The pop-up is Active immediately, and the global state becomes Pause for as long as
            // it is shown.
            screenState = ScreenState.Active;
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            // Session is set before the goal pop-up is added, so that pop-up's own Initialize,
            // which sets Pause, leaves the state that stays in place.
            GameManager.gameState = GameState.Session;
            IScreen pop = new GameGoalPopUp();
            GameManager.AddScreen(pop);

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
            // percentHeight is one percent of the viewport height. On a 720px-high screen, it is
            // 7.2, so the title sits at Y 144.
            float percentHeight = viewPort.Height / 100.0f;
            Vector2 origin = new Vector2();

            // The title is centered across the title-safe area at scale 2.
            origin.X = getCenterXTextPos(title, font, 2.0f, viewPort.TitleSafeArea);
            origin.Y = percentHeight * 20;
            DrawStringDouble(spriteBatch, font, title, origin, 2.0f);

            // The text starts 35 height-units left of the safe-area center and wraps at 70 units,
            // so the column sits centered under the title and is 504 wide at 720p.
            origin.X = viewPort.TitleSafeArea.Center.X - percentHeight * 35;
            origin.Y += font.LineSpacing * 2;

            // A gap of one scaled body line separates the title block from the text.
            origin.Y += font.LineSpacing * FONT_SCALE;
            // The text contains double spaces, which produce empty words that are each measured as
            // a single space.
            String[] words = text.Split(' ');
            float sum = 0;
            String str = "";
            for (int i = 0; i < words.Length; i++)
            {
                float f = font.MeasureString(words[i] + " ").X * FONT_SCALE;
                // A word that would push the line past 70 height-units causes the accumulated line
                // to be drawn first.
                if (sum + f > percentHeight * 70)
                {
                    spriteBatch.DrawString(font, str, origin, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
                    origin.Y += font.LineSpacing * FONT_SCALE;
                    // The word that did not fit opens the new line, and sum restarts at its width.
                    str = words[i] + " ";
                    sum = f;
                }
                else
                {
                    str += (words[i] + " ");
                    sum += f;
                }
            }
            // Draws the final line, which is still held in str when the loop ends.
            if (sum > 0)
            {
                spriteBatch.DrawString(font, str, origin, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            }


            // Any menu entries are stacked one scaled line apart below the text, each in its own
            // color.
            foreach (IMenuEntry entry in menuEntries)
            {
                origin.Y += font.LineSpacing * FONT_SCALE;
                spriteBatch.DrawString(font, entry.Name, origin, entry.Color, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            }

        }
    }
}
