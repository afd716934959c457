using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameManager
{
    /// <summary>
    /// Selection object for levels. 
    /// Designed to follow rectangular grid objects along a map.
    /// </summary>
    public class Selector
    {
        // texture related fields
        private Texture2D texture;
        private Vector2 stepSize;
        private string texturePath;
        private int width;
        private int height;
        // value is meant to be used as a level index in case
        // someone wants to reference the state of the object
        public int valueInt;
        public Rectangle Rectangle
        {
            get { return new Rectangle((int)position.X, (int)position.Y, width, height); }
        }
        // set the isVisible flag to determine draw
        public bool isVisible = true;
        public bool Pause;
        public float StepTime;
        private float elapsedGameTime;

        // particular position offset by rectangles
        public Point TilePosition
        {
            // Pixel position divided by step size. stepSize must be at least 1 on each axis, or
            // the integer division throws.
            get { return new Point((int)position.X / (int)stepSize.X, (int)position.Y / (int)stepSize.Y); }
        }

        public Vector2 Center
        {
            // Width and height are halved with integer division. An odd size rounds the center
            // down.
            get { return new Vector2((int)(position.X + width / 2), (int)(position.Y + height / 2)); }
        }
        // pixel position in world
        public Vector2 position = Vector2.Zero;

        Color color;
        int alpha;

        /// <summary>
        /// The alpha starts at the low end of the blink cycle.
        /// </summary>
        public Selector(string texturePath, Vector2 stepSize, float stepTime)
        {
            this.texturePath = texturePath;
            this.stepSize = stepSize;
            this.StepTime = stepTime;
            color = Color.Orange;
            alpha = 15;
         }

        public void Load(ContentManager content)
        {
            if (content != null && texturePath != null)
            {
                texture = content.Load<Texture2D>("Textures/" + texturePath);
                // The drawn size is taken from the step size only when a texture loads. Otherwise
                // width and height stay zero until they are set.
                width = (int)stepSize.X;
                height = (int)stepSize.Y;
            }
        }

        /// <summary>
        /// Blink cycle: the alpha drops 4 per update from 200. Once it goes below 15 it jumps back
        /// to 200. At 4 per frame that is about 47 frames per cycle.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (alpha < 15)
            {
                alpha = 200;
            }
            else
            {
                alpha -= 4;
            }
            color = new Color(color.R, color.G, color.B, alpha);
        }

        // set position to new absolute position
        public void Set(Vector2 position)
        {
            this.position = position;
        }
        // set position to new relative position
        public void Set(Point newPosition)
        {
            // Tile coordinates are multiplied by the current width and height, not stepSize. The
            // two differ only after SetWidth, SetHeight or SetStepSize.
            position = new Vector2(newPosition.X * width, newPosition.Y * height);
        }

        public void SetStepSize(Vector2 stepSize)
        {
            this.stepSize = stepSize;
        }
        /// <summary>
        /// Move Up a square or step
        /// </summary>
        public void StepUp()
        {
            position.Y = position.Y - stepSize.Y;
        }
        /// <summary>
        /// Move Down a square or step
        /// </summary>
        public void StepDown()
        {
            position.Y = position.Y + stepSize.Y;
        }
        /// <summary>
        /// Move Left a square or step
        /// </summary>
        public void StepLeft()
        {
            position.X = position.X - stepSize.X;
        }
        /// <summary>
        /// Move Right a square or step
        /// </summary>
        public void StepRight()
        {
            position.X = position.X + stepSize.X;
        }
        /// <summary>
        /// Set Width of Rectangle holding Texture
        /// </summary>
        /// <param name="width">Width to set</param>
        public void SetWidth(int width)
        {
            this.width = width;
        }
        /// <summary>
        /// Set Height of Rectangle holding Texture
        /// </summary>
        /// <param name="height">Height to set</param>
        public void SetHeight(int height)
        {
            this.height = height;
        }

        /// <summary>
        /// The preset colors keep the current alpha, so the blink continues. The next Update reuses
        /// these RGB values.
        /// </summary>
        public void ColorBlue()
        {
            color = new Color(0, 0, 255, alpha);
        }

        public void ColorGreen()
        {
            color = new Color(0, 128, 0, alpha);
        }
        public void ColorRed()
        {
            color = new Color(255, 0, 0, alpha);
        }

        public void ColorWhite()
        {
            color = new Color(255, 255, 255, alpha);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isVisible)
            {
                // This throws if Load never loaded a texture. The whole texture is drawn stretched
                // into the tile rectangle.
                spriteBatch.Draw(texture, Rectangle, new Rectangle(0, 0, texture.Width, texture.Height), color, 0, Vector2.Zero, SpriteEffects.None, 1);
            }
        }

    }
}
