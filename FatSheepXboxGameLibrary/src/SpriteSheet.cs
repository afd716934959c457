/*
 * Wraps one texture that is cut into equal sprites of a fixed width and height and loaded from
 * under the Textures folder. The column and row counts come from the texture size, so Load must
 * have loaded the texture before they are read.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FatSheepXboxGameLibrary
{
    public class SpriteSheet
    {
        private Texture2D texture;
        public Texture2D Texture
        {
            get { return texture; }
        }
        public int spriteWidth,spriteHeight;
        public int ColumnCount
        {
            // Integer division drops a partial column: a 512-pixel-wide texture with 100-pixel
            // sprites has 5 columns.
            get { return texture.Width / spriteWidth; }
        }
        public int RowCount
        {
            get { return texture.Height / spriteHeight; }
        }

        private string filePath;
        public string FilePath
        {
            get { return filePath; }
        }

        public SpriteSheet(string filePath, int spriteWidth, int spriteHeight)
        {
            this.filePath = filePath;
            this.spriteWidth = spriteWidth;
            this.spriteHeight = spriteHeight;
        }

        public void Load(ContentManager content)
        {
            if (content != null && filePath!=null)
                texture = content.Load<Texture2D>("Textures/"+filePath);
        }
    }
}
