/*
 * Pop-up that explains feeding sheep on grass: a large orange title with a black shadow, the body
 * text wrapped to fit, then the names of any entries in menuEntries. Initialize, run from
 * LoadContent, makes the screen Active and sets the game state to Pause, and OnHide sets it back
 * to Session, so the game stays paused while the pop-up is shown. Update and APress do nothing, so
 * the screen never changes its own state.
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
    class GrassIntroPopUp : IScreen
    {
        #region fields
        /// <summary>
        /// Scale for the body text and menu entries; the title uses a fixed scale of 2.
        /// </summary>
        private const float FONT_SCALE = 1.5f;
        private List<IMenuEntry> menuEntries;
        private string title = "Grazing Sheep";
        private TransitionType transitionType = TransitionType.SlideDown;
        private ScreenType screenType = ScreenType.Menu;
        private ScreenState screenState;
        private Color color = Color.Orange;
        private bool isPopUp = true;
        private bool isSkippable;

        private Color titleColor = Color.Orange;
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

        /// <summary>
        /// DrawScreen splits this on single spaces, so each double space after a sentence yields an
        /// empty word that adds one space of width.
        /// </summary>
        string text = "If wolves can eat, why can't sheep eat too?  " +
        "Have sheep follow you over grass to feed them.  When a sheep eats " +
        "enough grass, they can move on to bigger meals.  " +
        "Those hedges look tasty...";

        #region methods
        public void LoadContent(ContentManager content)
        {
            menuEntries = new List<IMenuEntry>();
            Initialize();
        }

        public void UnloadContent()
        {
            if (menuEntries.Count > 0)
            {
                menuEntries.RemoveRange(0, menuEntries.Count);
            }
        }

        public void APress()
        {
        }

        public void Initialize()
        {
            screenState = ScreenState.Active;
            // Paired with OnHide, which sets the state back to Session.
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            GameManager.gameState = GameState.Session;
        }
        #endregion

        public void Update(GameTime gameTime)
        {
        }

        public float getCenterXTextPos(string str, SpriteFont font, float scale, Rectangle rec)
        {
            float stringWidth = font.MeasureString(str).X * 0.5f * scale;
            return rec.Center.X - stringWidth;
        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {
            // Black copy first, offset 2 * scale pixels right and down, then the orange copy over
            // it, giving a drop shadow.
            sb.DrawString(f, str, new Vector2(pos.X + scale * 2, pos.Y + scale * 2), Color.Black, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            sb.DrawString(f, str, pos, Color.Orange, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)                                                              
        {                                                                                              
            float percentHeight;                                                                              
            Vector2 position = new Vector2();                                                          
            // One percent of the full viewport height, not the title-safe area; it sets the
            // title's Y, the body's left edge and the wrap width.
            percentHeight = viewPort.Height / 100f;                                                               
            // The title is centered in the title-safe area at scale 2 and placed 20% of the
            // viewport height down.
            position.X = getCenterXTextPos(title, font, 2, viewPort.TitleSafeArea);                    
            position.Y = percentHeight*20;                                                                        
                                                                                                       
            DrawStringDouble(spriteBatch, font, title, position, 2);                                   
                                                                                                       
            // The body starts 35% of the viewport height left of center and wraps at 70% of the
            // height. Both use percentHeight, so the block stays centered.
            position.X = viewPort.TitleSafeArea.Center.X - percentHeight * 35;                                    
            // The body begins two unscaled line spacings plus one at FONT_SCALE below the title's
            // top; with a LineSpacing of 20 that is 40 + 30 = 70 pixels.
            position.Y += font.LineSpacing * 2;                                                        
            position.Y += font.LineSpacing * FONT_SCALE;                                               

            float width;
            string[] words = text.Split(' ');
            string tempString = "";
            width = 0;

            // Greedy word wrap. Each word's width includes its trailing space. A line is flushed
            // when the next word would pass percentHeight*70, and that word starts the new line.
            for (int i = 0; i < words.Length; ++i)
            {
                float wordWidth = font.MeasureString(words[i] + " ").X * FONT_SCALE;
                // For a 720-pixel viewport percentHeight is 7.2, so lines wrap at 504 pixels and
                // start 252 pixels left of the safe-area center.
                if (width + wordWidth > percentHeight * 70)
                {
                    spriteBatch.DrawString(font, tempString, position, Color.Orange, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);
                    position.Y += font.LineSpacing * FONT_SCALE;
                    tempString = words[i] + " ";
                    width = wordWidth;
                }
                else
                {
                    tempString = tempString + words[i] + " ";
                    width += wordWidth;
                }
            }
            // Draws the words still held after the loop; width is above zero whenever the text had
            // any word.
            if (width > 0)
            {
                spriteBatch.DrawString(font, tempString, position, Color.Orange, 0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);
            }

            // Each entry goes one scaled line below the previous line, the first below the last
            // body line, in the entry's own Color.
            foreach (var menuEntry in menuEntries)
            {
                position.Y += font.LineSpacing * FONT_SCALE;

                spriteBatch.DrawString(font, menuEntry.Name, position, menuEntry.Color,
                            0f, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0f);
            }

        }


    }
}
