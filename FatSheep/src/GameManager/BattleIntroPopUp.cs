/*
 * A popup screen that pauses the running session to explain the staff and wolf battle, then
 * resumes the session when dismissed. When it is passed to GameManager.AddScreen, LoadContent
 * makes an empty entry list and calls Initialize, which makes the screen Active at once and sets
 * the shared game state to Pause. With IsPopUp true and no entries, only B ends it: GameManager
 * moves it to TransitionOff and then Hidden, and calls OnHide before removing it, which sets the
 * state back to Session. DrawScreen sizes and wraps its text relative to the viewport height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace GameManager
{
    /// <summary>
    /// Popup display to explain battle sequence to player
    /// </summary>
    class BattleIntroPopUp : IScreen
    {
        /// <summary>
        /// Scale for the body text and any menu entries; the title is drawn at scale 2.
        /// </summary>
        const float FONT_SCALE = 1.5f;
        string title = "The Staff";
        Color titleColor = Color.Orange;
        string text = "See that shepherd staff in front of you?  Walk over it to pick it up.  With the staff, press 'B' to swing at wolves.  Sheep are to your left.  Hit the wolves with the staff to keep as many sheep alive as you can.";
        List<IMenuEntry> menuEntries;
        /// <summary>
        /// GameManager fades only FadeInFadeOut screens, so this screen changes state with no alpha
        /// ramp and gets no black overlay.
        /// </summary>
        TransitionType transitionType = TransitionType.SlideDown;
        ScreenType screenType = ScreenType.Menu;
        ScreenState screenState;
        /// <summary>
        /// Being a popup makes GameManager draw the sheep backdrop and B icon behind it, place the
        /// selector at the popup entry position, and let B dismiss it.
        /// </summary>
        bool isPopUp = true;
        bool isSkippable = false;

        Color color = Color.Orange;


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

        public BattleIntroPopUp()
        {
        }

        public void LoadContent(ContentManager content)
        {
            // The list is rebuilt on each load and nothing here adds to it, so no options are
            // drawn and pressing A only reaches the empty APress.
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
            // Starting Active skips the TransitionOn branch in GameManager, where the selector
            // index would be reset.
            screenState = ScreenState.Active;
            // While paused, GameManager stops feeding input and updates to the session but still
            // draws it behind the popup.
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            // GameManager calls this just before removing the hidden screen, so play resumes on
            // the same frame.
            GameManager.gameState = GameState.Session;
        }

        public void Update(GameTime gameTime)
        {
        }

        public float getCenterXTextPos(string str, SpriteFont font, float scale, Rectangle rec)
        {
            // Half the scaled text width is taken from the rectangle centre: a 100 px string at
            // scale 2 gives w = 100, so a centre X of 640 yields 540.
            float w = (font.MeasureString(str).X * 0.5f) * scale;
            return rec.Center.X - w;
        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {
            // A black copy offset by twice the scale on both axes is drawn first as a shadow, then
            // the orange text on top; at scale 2 the offset is 4 px.
            sb.DrawString(f, str, new Vector2(pos.X + (scale * 2f), pos.Y + (scale * 2f)), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            // draw title
            float percentHeight = viewPort.Height / 100f;
            Vector2 p;

            p = new Vector2();
            p.X = getCenterXTextPos(title, font, 2f, viewPort.TitleSafeArea);
            p.Y = (percentHeight * 20f);
            DrawStringDouble(spriteBatch, font, title, p, 2f);

            // The body starts 35% of the viewport height left of centre and wraps at 70% of the
            // height, so the block is centred: at 720 px high that is 252 px left of centre and
            // 504 px wide.
            p.X = viewPort.TitleSafeArea.Center.X - (percentHeight * 35f);
            // Leaves room for the title (drawn at scale 2) plus one body line of space.
            p.Y += (font.LineSpacing * 2f) + (font.LineSpacing * FONT_SCALE);
            string[] words = text.Split(' ');

            float lineLength = 0;
            string line = "";
            for (int i = 0; i < words.Length; i++)
            {
                // Each word is measured with its trailing space and at the body scale, matching
                // the string that will be drawn.
                float wordLength = (font.MeasureString(words[i] + " ")).X * FONT_SCALE;
                // A word that would overflow the width flushes the current line and starts the
                // next line with itself.
                if ((lineLength + wordLength) > percentHeight * 70f)
                {
                    spriteBatch.DrawString(font, line, p, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
                    p.Y += font.LineSpacing * FONT_SCALE;
                    line = words[i] + " ";
                    lineLength = wordLength;
                }
                else
                {
                    line = line + words[i] + " ";
                    lineLength += wordLength;
                }
            }
            // Draws the last, unfilled line, which the loop never flushes.
            if (lineLength > 0)
            {
                spriteBatch.DrawString(font, line, p, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            }

            // draw menu options
            foreach (IMenuEntry menuEntry in menuEntries)
            {
                // Entries are stacked below the last text line, one scaled line apart.
                p.Y += font.LineSpacing * FONT_SCALE;
                spriteBatch.DrawString(font, menuEntry.Name, p, menuEntry.Color, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            }
        }
    }
}
