/*
 * Shows the end-of-level summary as a pop-up: the level name, the sheep saved against the level's
 * count, and a total that climbs from the player's earlier total. LoadContent creates an empty
 * entry list and then calls Initialize, which resets the step timer, marks the screen Active and
 * sets GameManager.gameState to Pause. Update raises the shown total one step at a time, and
 * DrawScreen lays the text out from 20% of the viewport height down. OnHide puts the game back
 * into Session and then tells the session to leave the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    internal class LevelEndScreen : IScreen
    {
        /// <summary>
        /// Scale for the stats lines and menu entries, and the vertical step between them; the
        /// title and level name use 2.0 instead.
        /// </summary>
        private const float FONT_SCALE = 1.8f;

        /// <summary>
        /// sheepInPin and sheepInLevel are only displayed; playerTotalSheepBefore plus sheepInPin
        /// is the target that currentTotal counts up to.
        /// </summary>
        private int sheepInPin = 0;
        private int sheepInLevel = 0;
        private int playerTotalSheepBefore = 0;
        private int currentTotal = 0;
        private string levelName = "";



        private List<IMenuEntry> menuEntries;
        private ScreenState screenState;
        private TransitionType transitionType;
        #region Fields
        private string title = "Leaving Level:";

        private ScreenType screenType = ScreenType.Menu;
        private Color color = Color.Orange;

        private bool isPopUp = true;
        private bool isSkippable = false;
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

        /// <summary>
        /// currentTotal starts at totalBeforeLevel, so the shown total begins at the old figure.
        /// For example, 10 before and 3 rescued shows 10, then 11, 12 and 13.
        /// </summary>
        public LevelEndScreen(int sheepRescued, int maxSheep, int totalBeforeLevel, string nameOfLevel)
        {
            sheepInPin = sheepRescued;
            sheepInLevel = maxSheep;
            playerTotalSheepBefore = totalBeforeLevel;
            currentTotal = totalBeforeLevel;
            levelName = nameOfLevel;





        }

        #endregion

        #region Members

        public void LoadContent(ContentManager content)
        {
            // menuEntries is null until this line, so LoadContent must run before UnloadContent or
            // DrawScreen. The list stays empty, so DrawScreen lists only entries added later
            // through MenuEntries.
            menuEntries = new List<IMenuEntry>();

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
            // Resetting elapsedTime makes the first count step wait a full tick after each
            // Initialize.
            elapsedTime = 0;
            screenState = ScreenState.Active;
            //pass control to the new manu screen
            GameManager.gameState = GameState.Pause;
        }

        public void OnHide()
        {
            // Undoes the Pause set in Initialize before the session leaves the level.
            GameManager.gameState = GameState.Session;
            GameManager.session.LeaveLevel();
        }
        /// <summary>
        /// Update needs elapsedTime to exceed this, so count steps are at least 281 ms apart.
        /// </summary>
        private int tick = 280;
        private int elapsedTime = 0;

        public void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            // Steps only while below the target, so a sheepInPin of zero or less leaves the total
            // unchanged. The reset to 0 drops any time past the tick, and each call takes at most
            // one step.
            if (currentTotal < (playerTotalSheepBefore + sheepInPin) && (elapsedTime > tick))
            {
                elapsedTime = 0;
                currentTotal++;

            }



        }

        public float getCenterXTextPos(string str, SpriteFont font, float scale, Rectangle rec)
        {

            // MeasureString gives the unscaled width, so it is scaled and then halved. For
            // example, width 100 at scale 2.0 gives an offset of 100, so with a center X of 640
            // the text starts at 540.
            float offset = font.MeasureString(str).X * 0.5f * scale;
            return rec.Center.X - offset;





        }

        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos, float scale)
        {

            // The black copy is drawn first, shifted right and down by 2*scale pixels (4 at scale
            // 2.0), and the orange copy goes over it at pos to make a drop shadow.
            sb.DrawString(f, str, new Vector2(pos.X + scale * 2, pos.Y + scale * 2), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            sb.DrawString(f, str, pos, Color.Orange, 0, Vector2.Zero, scale, SpriteEffects.None, 0);



        }

        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {

            float percentHeight = viewPort.Height / 100.0f;

            Vector2 position;
            position = Vector2.Zero;
            position.X = getCenterXTextPos(title, font, 2.0f, viewPort.TitleSafeArea);
            position.Y = percentHeight * 20;
            DrawStringDouble(spriteBatch, font, title, position, 2.0f);

            position.X = getCenterXTextPos(levelName, font, 2.0f, viewPort.TitleSafeArea);
            position.Y += font.LineSpacing * 2.0f;
            spriteBatch.DrawString(font, levelName, position, Color.Black, 0, Vector2.Zero, 2.0f, SpriteEffects.None, 0);

            // Two FONT_SCALE steps before the first stats line leave an empty row. With
            // LineSpacing 20 on a 720-high viewport the rows fall at 144 (title), 184 (level
            // name), 256, 292 and 328.
            position.Y += (font.LineSpacing * FONT_SCALE);
            string statsStr = "Sheep Saved:  " + sheepInPin.ToString();
            position.X = getCenterXTextPos(statsStr, font, FONT_SCALE, viewPort.TitleSafeArea);
            position.Y += (font.LineSpacing * FONT_SCALE);
            spriteBatch.DrawString(font, statsStr, position, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            statsStr = "Out of:  " + sheepInLevel.ToString();
            position.X = getCenterXTextPos(statsStr, font, FONT_SCALE, viewPort.TitleSafeArea);
            position.Y += (font.LineSpacing * FONT_SCALE);
            spriteBatch.DrawString(font, statsStr, position, Color.Orange, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);
            // Shows the animated currentTotal, not the final sum.
            statsStr = "Total Sheep Rescued:  " + currentTotal.ToString();
            position.X = getCenterXTextPos(statsStr, font, FONT_SCALE, viewPort.TitleSafeArea);
            position.Y += (font.LineSpacing * FONT_SCALE);
            spriteBatch.DrawString(font, statsStr, position, Color.Black, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);










            foreach (IMenuEntry menuEntry in menuEntries)
            {

                position.Y += font.LineSpacing * FONT_SCALE;
                spriteBatch.DrawString(font, menuEntry.Name, position, menuEntry.Color, 0, Vector2.Zero, FONT_SCALE, SpriteEffects.None, 0);

            }




        }
        #endregion
    }
}
