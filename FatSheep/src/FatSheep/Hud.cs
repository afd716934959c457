/*
 * Keeps the sheep and wolf counters that callers push in through SetWorldData, SetWorldLevelData
 * and SetLevelData, and draws them with a SpriteBatch, so its draw methods must run between the
 * batch's Begin and End. Every position and size is a percentage of the viewport's title-safe
 * area, measured once in the constructor, so a changed viewport needs a new Hud. The public flags
 * choose what is drawn: isVisible gates DrawTotals, worldMode picks the running total or the
 * per-level pin count, and showLevelData gates the count drawn near the player.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using GameManager;

namespace FatSheep
{
    class Hud
    {
        public bool isVisible;
        public bool worldMode;
        /// <summary>
        /// Scales all HUD text and the prompt and level icons, and also sets the pixel offset of
        /// the shadow copy in DrawStringDouble (2 * fontSize).
        /// </summary>
        public float fontSize;
        public Color fontColor;
        public bool showLevelData;
        public float buttonSize;

        #region fields
        private int totalSheepRescued;
        private int totalWolves;
        private int currentSheepForLevel;
        private int maxSheepForLevel;
        private int sheepInPin;
        private int sheepInLevel;
        private int wolvesInLevel;

        private Texture2D sheepIcon;
        private Texture2D wolfIcon;
        private Texture2D buttonA;
        private Texture2D buttonB;
        private Texture2D buttonX;
        private Texture2D buttonL;

        private Rectangle sheepRec;
        private Rectangle wolfRec;
        private Rectangle viewRec;
        private Rectangle titleSafeRec;

        /// <summary>
        /// One percent of the title-safe width in pixels; icon sides use it for both dimensions so
        /// icons stay square, while heightP, the matching percent of the height, is used only for
        /// offsets above the player.
        /// </summary>
        private float widthP;
        private float heightP;
        #endregion
        #region methods

        public Hud(ContentManager content, Viewport viewport)
        {
            sheepIcon = content.Load<Texture2D>("Textures/iconSheep");
            wolfIcon = content.Load<Texture2D>("Textures/iconWolf");
            buttonA = content.Load<Texture2D>("Textures/buttonA");
            buttonB = content.Load<Texture2D>("Textures/buttonB");
            buttonX = content.Load<Texture2D>("Textures/buttonX");
            buttonL = content.Load<Texture2D>("Textures/buttonL");

            viewRec = viewport.Bounds;
            titleSafeRec = viewport.TitleSafeArea;
            widthP = titleSafeRec.Width / 100f;
            heightP = titleSafeRec.Height / 100f;

            // The sheep icon is a square 10% of the safe width wide, 20% of the width in from the
            // right edge at the top; for a 1152-pixel safe width widthP is 11.52, so the side is
            // 115 pixels and the left edge is Right - 230.4, truncated to an int.
            sheepRec = new Rectangle(
                (int)(titleSafeRec.Right - widthP * 20f),
                titleSafeRec.Top,
                (int)(widthP * 10f),
                (int)(widthP * 10f));
            wolfRec = new Rectangle(
                titleSafeRec.Left,
                titleSafeRec.Top,
                (int)(widthP * 10f),
                (int)(widthP * 10f));


            // Reset runs last so the counters and display flags hold their start values before the
            // first draw.
            Reset();
        }

        /// <summary>
        /// Resets all HUD data back to false and start.
        /// </summary>
        public void Reset()
        {
            totalSheepRescued = 0;
            totalWolves = 0;
            currentSheepForLevel = 0;
            maxSheepForLevel = 0;
            sheepInPin = 0;
            sheepInLevel = 0;
            wolvesInLevel = 0;

            isVisible = true;
            worldMode = true;
            showLevelData = false;
            fontSize = 1f;
            fontColor = Color.White;
            buttonSize = 1.0f;
        }

        /// <summary>
        /// Update HUD with information gathered from world.
        /// </summary>
        /// <param name="total">The total sheep rescued</param>
        /// <param name="wolves">The total wolves killed</param>
        /// <param name="playerPos"></param>
        public void SetWorldData(int total, int wolves, Vector2 playerPos)
        {
            totalSheepRescued = total;
            totalWolves = wolves;
        }

        public void SetWorldLevelData(int currentAtLevel, int maxAtLevel)
        {
            // Read only by DrawLevelData, which shows them as current / max.
            currentSheepForLevel = currentAtLevel;
            maxSheepForLevel = maxAtLevel;
        }

        public void SetLevelData(int inPin, int totalLevel, int wolfNum)
        {
            // sheepInPin and sheepInLevel feed the non-world branch of DrawTotals.
            sheepInPin = inPin;
            sheepInLevel = totalLevel;
            wolvesInLevel = wolfNum;
        }
        /// <summary>
        /// Handles world and data overview for the hud.
        /// </summary>
        public void DrawTotals(SpriteBatch spriteBatch, SpriteFont font, bool wolfBattleLevel)
        {
            if (isVisible)
            {
                // Both modes draw the same sheep icon and put the text 3% of the safe width right
                // of it at the safe top; only the number differs.
                if (worldMode)
                {
                    spriteBatch.Draw(sheepIcon, sheepRec, Color.White);
                    DrawStringDouble(spriteBatch, font, totalSheepRescued.ToString(), new Vector2(sheepRec.Right + widthP * 3f, titleSafeRec.Top));
                }
                else
                {
                    spriteBatch.Draw(sheepIcon, sheepRec, Color.White);
                    DrawStringDouble(spriteBatch, font, sheepInPin.ToString() + " / " + sheepInLevel.ToString(), new Vector2(sheepRec.Right + widthP * 3f, titleSafeRec.Top));
                }
            }
        }
        public void DrawLevelData(SpriteBatch spriteBatch, SpriteFont font, Vector2 playerPos)
        {
            if (showLevelData)
            {
                // The icon sits 8% of the safe width left of the player, its top 27% of the safe
                // height above the player and then pushed down by one icon side; with widthP 11.52
                // and fontSize 1 the side is (int)28.8 = 28 pixels.
                spriteBatch.Draw(sheepIcon, new Rectangle((int)playerPos.X - (int)(widthP * 8f), (int)playerPos.Y - (int)((heightP) * 27f) + (int)((widthP * 2.5f) * fontSize), (int)(widthP * 2.5f * fontSize), (int)(widthP * 2.5f * fontSize)), Color.White);
                spriteBatch.DrawString(font, currentSheepForLevel.ToString() + " / " + maxSheepForLevel.ToString(),
                    new Vector2(playerPos.X, playerPos.Y - (int)((heightP) * 27f) + (int)((widthP * 2.5f) * fontSize)),
                    fontColor, 0f, Vector2.Zero, fontSize, SpriteEffects.None, 0f);
            }

        }
        public void DrawStringDouble(SpriteBatch sb, SpriteFont f, string str, Vector2 pos)
        {
            // The orange copy is drawn first, offset 2 * fontSize pixels right and down, so the
            // fontColor copy drawn second covers it and leaves an orange shadow when the batch
            // draws in call order.
            sb.DrawString(f, str, new Vector2(pos.X + fontSize * 2, pos.Y + fontSize * 2), Color.Orange, 0f, Vector2.Zero, fontSize, SpriteEffects.None, 0f);
            sb.DrawString(f, str, pos, fontColor, 0f, Vector2.Zero, fontSize, SpriteEffects.None, 0f);
        }
        public void DrawPrompt(SpriteBatch sb, SpriteFont font, string str, Vector2 playerPos, char button)  
        {
            // The char picks which icon goes 8% of the safe width left of and 25% of the safe
            // height above the player; any char other than A, B, X or L draws no icon, but the
            // text is still drawn.
            switch (button)
            {
                case 'A':
                    sb.Draw(buttonA, new Rectangle((int)playerPos.X - (int)(widthP * 8f), (int)playerPos.Y - (int)(heightP * 25), (int)(widthP * 2.5f * fontSize), (int)(widthP * 2.5f * fontSize)), Color.White);
                    break;
                case 'B':
                    sb.Draw(buttonB, new Rectangle((int)playerPos.X - (int)(widthP * 8f), (int)playerPos.Y - (int)(heightP * 25), (int)(widthP * 2.5f * fontSize), (int)(widthP * 2.5f * fontSize)), Color.White);
                    break;
                case 'X':
                    sb.Draw(buttonX, new Rectangle((int)playerPos.X - (int)(widthP * 8f), (int)playerPos.Y - (int)(heightP * 25), (int)(widthP * 2.5f * fontSize), (int)(widthP * 2.5f * fontSize)), Color.White);
                    break;
                case 'L':
                    sb.Draw(buttonL, new Rectangle((int)playerPos.X - (int)(widthP * 8f), (int)playerPos.Y - (int)(heightP * 25), (int)(widthP * 2.5f * fontSize), (int)(widthP * 2.5f * fontSize)), Color.White);
                    break;
            }
            // The text starts at the player's X, level with the top of the icon.
            sb.DrawString(font, str, new Vector2(playerPos.X, playerPos.Y - (int)(heightP * 25)), fontColor, 0f, Vector2.Zero, fontSize, SpriteEffects.None, 0f);
        }

        #endregion
    }
}
