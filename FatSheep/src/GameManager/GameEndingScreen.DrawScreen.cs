using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    partial class GameEndingScreen
    {
        /// <summary>
        /// The ending starts at the middle of the screen and is drawn line by line from center,
        /// which Update moves up. Scrolling is done once the last line has passed scrollLimit.
        /// </summary>
        public void DrawScreen(SpriteBatch spriteBatch, Viewport viewPort, SpriteFont font)
        {
            if (!centerSet)
            {
                center = new Vector2(viewPort.TitleSafeArea.Center.X, viewPort.TitleSafeArea.Center.Y);
                centerSet = true;
            }

            Vector2 position = center;
            foreach (string line in endText)
            {
                position.X = getCenterXTextPos(line, font, FONT_SCALE, viewPort.TitleSafeArea);
                DrawStringDouble(spriteBatch, font, line, position, FONT_SCALE);
                position.Y += font.LineSpacing * FONT_SCALE;
            }

            if (position.Y < scrollLimit)
                doneScrolling = true;
        }
    }
}
