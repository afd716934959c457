/*
 * Shows a static pop-up that introduces wolf battles: a shadowed title centered at 20% of the
 * viewport height and a fixed paragraph wrapped into a centered block. LoadContent creates an
 * empty entry list and calls Initialize, which marks the screen Active and sets
 * GameManager.gameState to Pause. OnHide sets the state back to Session. Update is empty, so what
 * is drawn never changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    internal class WolfIntroPopUp : IScreen
    {
        private const float FONT_SCALE = 1.5f;
        private List<IMenuEntry> menuEntries;

        private ScreenState screenState;

        #region Fields


        private Color titleColor = Color.Orange;
        private bool isSkippable = false;
        private string title = "Wolf Battles";
        /// <summary>
        /// Split on single spaces when drawn, so "sheep!  Press" yields "sheep!", "" and "Press",
        /// and the empty word adds one space width.
        /// </summary>
        private string text = "Wolves on the road are hunting for sheep!  Press 'X' while near a wolf, to enter a Wolf Battle.";
        private TransitionType transitionType = TransitionType.SlideDown;
        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Orange;
        private bool isPopUp = true;
        #endregion

        #region Properties

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        public List<IMenuEntry> MenuEntries
        {
            get
            {
                return menuEntries;
            }
        }
        public ScreenState ScreenState
        {
            get
            {
                return screenState;
            }
            set
            {
                screenState = value;
            }
        }
        public TransitionType TransitionType
        {
            get
            {
                return transitionType;
            }
            set
            {
                transitionType = value;
            }
        }
        public ScreenType ScreenType
        {
            get
            {
                return screenType;
            }
            set
            {
                screenType = value;
            }
        }
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }
        public bool IsPopUp
        {
            get
            {
                return isPopUp;
            }
            set
            {
                isPopUp = value;
            }
        }
        public bool IsSkippable
        {
            get
            {
                return isSkippable;
            }
            set
            {
                isSkippable = value;
            }
        }
        #endregion

        #region Constructors

        public WolfIntroPopUp()
        {
            

        }
        


        #endregion

        #region Members

        public void LoadContent(ContentManager content)
        {
            
            // menuEntries is null before this, so UnloadContent and DrawScreen rely on LoadContent
            // having run.
            menuEntries = new List<IMenuEntry>();
            Initialize();
         }
        public void UnloadContent()
        {
            if (menuEntries.Count > 0)
                menuEntries.RemoveRange(0, menuEntries.Count);
        }
        public void APress()
        {
            
        }
        public void Initialize()
        {
            screenState = ScreenState.Active;
            //pass control to the new manu screen
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            // Reverses the Pause set by Initialize.
            GameManager.gameState = GameState.Session;
        }
        public void Update(GameTime gameTime)
        {



        }

        public float getCenterXTextPos(string str, SpriteFont font, float scale, Rectangle rec)
        {

            // Scaled half-width subtracted from the rectangle's center. For example, width 80 at
            // scale 2.0 gives an offset of 80, so a center of 640 starts the text at 560.
            float offset = font.MeasureString(str).X * 0.5f * scale;
            return rec.Center.X - offset;





        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {

            // Shadow pass: black, moved 2*scale pixels right and down, drawn before the orange
            // pass at pos.
            sb.DrawString(f, str, new Vector2(pos.X + scale * 2, pos.Y + scale * 2), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);



        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {

            // One percent of the viewport height, used for the title row and for the paragraph's
            // offset and width.
            float percentHeight = viewPort.Height / 100.0f;

            Vector2 position;
            position = Vector2.Zero;
            position.X = getCenterXTextPos(title, font, 2.0f, viewPort.TitleSafeArea);
            position.Y = percentHeight * 20;
            DrawStringDouble(spriteBatch, font, title, position, 2.0f);




            // 35% of the height left of center, with a 70% wrap width, centers full lines. A
            // 720-high viewport gives 252 px and 504 px.
            position.X = viewPort.TitleSafeArea.Center.X - (percentHeight * 35);


            position.Y += font.LineSpacing * 2.0f;
            // The gap below the title is two title-scale lines plus one text line.
            position.Y += font.LineSpacing * FONT_SCALE;


            string[] splitText = text.Split(' ');
            float textLength = 0;
            string currentString = "";
            for (int i = 0; i < splitText.Length; ++i)
            {
                // Width of the word plus one trailing space at FONT_SCALE, so every word, even an
                // empty one, counts a space.
                float strLength = font.MeasureString(splitText[i] + " ").X * FONT_SCALE;
                // On overflow, the pending line is drawn and this word starts the next. If the
                // very first word is too wide, an empty line is drawn first, and the word still
                // goes out unbroken.
                if (textLength + strLength > (percentHeight * 70))
                {
                    spriteBatch.DrawString(font, currentString, position, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
                    position.Y += font.LineSpacing * FONT_SCALE;

                    currentString = splitText[i] + " ";
                    textLength = strLength;

                }
                else
                {
                    currentString += (splitText[i] + " ");
                    textLength += strLength;
                }

            }
            //draw the final line of text
            if (textLength > 0)
            {
                // textLength is positive whenever the text has any word, so the last partial line
                // is always drawn.
                spriteBatch.DrawString(font, currentString, position, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);

            }


            foreach (IMenuEntry menuEntry in menuEntries)
            {

                // Entries continue below the last text line in their own colors.
                position.Y += font.LineSpacing * FONT_SCALE;
                spriteBatch.DrawString(font, menuEntry.Name, position, menuEntry.Color, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);

            }




        }
        #endregion
    }
}
