/*
 * A wolf that paces between two tiles. WolfReader reads its start tile, patrol tile and delay from
 * content, and SavePatrol records them once so ResetPatrol can restore them. Each Update after
 * PatrolDelay seconds steers it toward the patrol tile's centre; within 20 pixels it swaps the two
 * tiles, idles and restarts the timer, so it walks back and forth. Move calls set a velocity that
 * Update applies once and then clears. Eat and Hit play one-shot animations that block movement
 * until they finish, and a finished hit animation kills the wolf.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace FatSheepXboxGameLibrary
{
    public class Wolf
    {
        /// <summary>
        /// One generator shared by every wolf, used only for the idle animation's duration
        /// argument.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Pixels per second. A step at 1/60 s is 6.08, truncated to 6 by Update.
        /// </summary>
        private const float speed = 365f;

        private const int spriteWidth = 100;
        private const int spriteHeight = 100;
        private const int yOffset = 80;

        /// <summary>
        /// ContentSerializerIgnore keeps Position out of the content data; it is set from TilePos
        /// at spawn or reset instead.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 Position;

        private Vector2 Origin
        {
            get
            {
                return new Vector2(spriteWidth / 2, yOffset);
            }
        }

        /// <summary>
        /// Scaled collision box. With Scale 0.75 and Position (250, 350): left = (int)(250 − 37.5)
        /// + 20 = 232, top = (int)(350 − 30) + 20 = 340, size 45×22 (30 × 0.75 = 22.5 truncated).
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return new Rectangle((int)(Position.X - spriteWidth * Scale / 2) + 20,
                                     (int)(Position.Y - yOffset * Scale / 2) + 20,
                                     (int)(60 * Scale), (int)(30 * Scale));
            }
        }

        private AnimationSheet sprite;
        private Texture2D tex;

        [ContentSerializerIgnore]
        public CharacterAction CurrentAction;

        /// <summary>
        /// Tile coordinates of the current home tile and the patrol target; Update swaps them on
        /// each arrival. TilePos does not change while walking.
        /// </summary>
        public Point TilePos, PatrolPos;
        /// <summary>
        /// Seconds the wolf waits on a tile before setting off, compared against elapsedTime.
        /// </summary>
        public int PatrolDelay;
        private Vector2 velocity;
        private float Scale = 1.0f;

        private float elapsedTime;
        /// <summary>
        /// Defaults to 100×100 unless SetTileSize is called; used by ResetPatrol and the patrol
        /// target, together with Scale.
        /// </summary>
        private Point tileSize = new Point(100, 100);

        private bool isAlive = true;
        private bool isBusy;

        private Point originalTilePos, originalPatrolPos;
        /// <summary>
        /// Makes the first SavePatrol call win, so later calls cannot overwrite the starting tiles.
        /// </summary>
        private bool patrolSaved;

        public Wolf()
        {
        }

        public void Load(ContentManager content)
        {
            if (content != null)
            {
                sprite = new AnimationSheet("wolf", spriteWidth, spriteHeight);
                sprite.Load(content);

                // Next(2, 6) yields 2 to 5.
                float duration = random.Next(2, 6);

                sprite.addAnimation("idle", 0.2f, 0, 3, true, duration);
                sprite.addAnimation("walkEast", 0.1f, 4, 7, true);
                sprite.addAnimation("walkWest", 0.1f, 8, 11, true);
                sprite.addAnimation("walkSouth", 0.1f, 12, 15, true);
                sprite.addAnimation("walkNorth", 0.1f, 16, 19, true);
                sprite.addAnimation("bite", 0.08f, 20, 23, false, 0, false);
                sprite.addAnimation("hit", 0.1f, 24, 27, false, 0, true);

                // Spawn calls Idle, which plays an animation, so it must follow the animation
                // setup.
                Spawn(Vector2.Zero);

                tex = content.Load<Texture2D>("Textures/dot");
                velocity = Vector2.Zero;
            }
        }
        /// <summary>
        /// The reads must match the content's order exactly: two Points, then an Int32. If the
        /// content pipeline supplies an existing instance it is filled in place rather than
        /// replaced.
        /// </summary>
        public class WolfReader : ContentTypeReader<Wolf>
        {
            protected override Wolf Read(ContentReader input, Wolf existingInstance)
            {
                Wolf wolf = existingInstance;
                if (wolf == null)
                {
                    wolf = new Wolf();
                }
                wolf.TilePos = input.ReadObject<Point>();
                wolf.PatrolPos = input.ReadObject<Point>();
                wolf.PatrolDelay = input.ReadInt32();

                // Because of the patrolSaved guard, only the first call records the starting
                // tiles.
                wolf.SavePatrol(); // Save initial patrol settings every load

                return wolf;
            }
        }
        /// <summary>
        /// Zeroing elapsedTime makes the wolf wait the full PatrolDelay before its first move.
        /// </summary>
        public void Spawn(Vector2 position)
        {
            elapsedTime = 0;
            Position = position;
            Idle();
            isBusy = false;
            isAlive = true;
        }

        #region RESET FUNCTIONALITY
        /// <summary>
        /// Resets the patrol to its original values
        /// </summary>
        public void ResetPatrol()
        {
            TilePos = originalTilePos;
            PatrolPos = originalPatrolPos;
            elapsedTime = 0;
            // Centre of TilePos in scaled pixels. For TilePos (2, 3), a 100-pixel tile and Scale
            // 0.75: X = 2 × 75 + 37.5 = 187.5 and Y = 3 × 75 + 37.5 = 262.5.
            Position = new Vector2(
                TilePos.X * (tileSize.X * Scale) + (tileSize.X * Scale) * 0.5f,
                TilePos.Y * (tileSize.Y * Scale) + (tileSize.Y * Scale) * 0.5f);
            Idle();
            isBusy = false;
        }
        /// <summary>
        /// Saves the current Tile position and patrol location
        /// </summary>
        public void SavePatrol()
        {
            if (!patrolSaved)
            {
                originalTilePos = TilePos;
                originalPatrolPos = PatrolPos;
                patrolSaved = true;
            }
        }
        #endregion

        #region SIZING FUNCTIONS
        /// <summary>
        /// Scale feeds Rectangle, ResetPatrol, the patrol target in Update and Draw.
        /// </summary>
        public void SetScale(float newScale)
        {
            Scale = newScale;
        }
        public void SetTileSize(Point newSize)
        {
            tileSize = newSize;
        }
        #endregion

        #region LIFE FUNCTIONS
        public bool GetAlive()
        {
            return isAlive;
        }
        public void SetAlive(bool life)
        {
            isAlive = life;
        }
        public void Kill()
        {
            isAlive = false;
        }
        #endregion

        ///<summary>
        /// Updates the wolf 
        /// </summary>
        /// <param name ="gameTime">gameTime for framerate.</param>
        public void Update(GameTime gameTime)
        {
            elapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            sprite.UpdateAnimation(gameTime);
            // A finished animation after Hit (the SQUISHED state) kills the wolf. Any other
            // finished animation only ends the busy state.
            if (sprite.IsCompleted() && CurrentAction == CharacterAction.SQUISHED)
            {
                isAlive = false;
            }
            else if (sprite.IsCompleted())
            {
                isBusy = false;
            }
            Vector2 destination;

            Point swap;
            // A wolf whose two tiles are equal never patrols. The delay is whole seconds compared
            // against fractional elapsed time.
            if (PatrolPos != TilePos && elapsedTime > PatrolDelay)
            {
                // The target is the patrol tile's centre in scaled pixels, as in ResetPatrol.
                destination = new Vector2(PatrolPos.X * tileSize.X * Scale + (tileSize.X * Scale) * 0.5f,
                                         PatrolPos.Y * tileSize.Y * Scale + (tileSize.Y * Scale) * 0.5f);
                // Arrival counts as within 20 pixels, because steps of about 6 pixels can step
                // past the exact centre.
                if ((Position - destination).Length() > 20)
                {
                    // Direction comes from comparing tile coordinates, not pixels. It therefore
                    // stays fixed for the whole leg, and a diagonal leg sets both axes, moving at
                    // full speed on each.
                    if (TilePos.Y > PatrolPos.Y)
                    {
                        MoveUp();
                    }
                    else if (TilePos.Y < PatrolPos.Y)
                    {
                        MoveDown();
                    }

                    if (TilePos.X > PatrolPos.X)
                    {
                        MoveLeft();
                    }
                    else if (TilePos.X < PatrolPos.X)
                    {
                        MoveRight();
                    }
                }
                else
                {
                    // Swapping makes the old home tile the next target. Zeroing the timer and
                    // idling restart the wait.
                    swap = TilePos;
                    TilePos = PatrolPos;
                    PatrolPos = swap;
                    elapsedTime = 0;
                    Idle();
                }

            }
            if (CurrentAction == CharacterAction.MOVING)
            {
                // Each step is truncated to whole pixels per frame.
                Position.X += (int)(velocity.X * (float)gameTime.ElapsedGameTime.TotalSeconds);
                Position.Y += (int)(velocity.Y * (float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            // Cleared every frame, so the wolf moves only on frames where Update's patrol logic
            // calls a Move method.
            velocity = Vector2.Zero;

        }

        public void MoveUp()
        {
            if (!isBusy)
            {
                if (CurrentAction != CharacterAction.MOVING)
                {
                    sprite.PlayAnimation("walkNorth");
                }
                velocity.Y = -speed;
                CurrentAction = CharacterAction.MOVING;
            }
        }
        public void MoveDown()
        {
            if (!isBusy)
            {
                if (CurrentAction != CharacterAction.MOVING)
                {
                    sprite.PlayAnimation("walkSouth");
                }
                velocity.Y = speed;
                CurrentAction = CharacterAction.MOVING;
            }
        }
        /// <summary>
        /// Unlike the vertical moves, this restarts the walk animation on every call. On a diagonal
        /// leg it runs after the vertical call, so the west-facing animation is the one shown.
        /// </summary>
        public void MoveLeft()
        {
            if (!isBusy)
            {
                sprite.PlayAnimation("walkWest");
                velocity.X = -speed;
                CurrentAction = CharacterAction.MOVING;
            }
        }
        public void MoveRight()
        {
            if (!isBusy)
            {
                sprite.PlayAnimation("walkEast");
                velocity.X = speed;
                CurrentAction = CharacterAction.MOVING;
            }
        }
        public void Idle()
        {
            CurrentAction = CharacterAction.IDLE;
            sprite.PlayAnimation("idle");
            velocity = Vector2.Zero;
        }
        /// <summary>
        /// Ignored while busy. The bite animation's completion clears isBusy in Update.
        /// </summary>
        public void Eat()
        {
            if (!isBusy)
            {
                sprite.PlayAnimation("bite");
                CurrentAction = CharacterAction.EATING;
                isBusy = true;
            }
        }

        /// <summary>
        /// Ignored while busy, for example mid-bite. Once the hit animation completes, Update sets
        /// isAlive to false.
        /// </summary>
        public void Hit()
        {
            if (!isBusy)
            {
                sprite.PlayAnimation("hit");
                CurrentAction = CharacterAction.SQUISHED;
                isBusy = true;
            }
        }

        /// <summary>
        /// Draws the Wolf onscreen at its current position.
        /// </summary>
        /// <param name="spriteBatch">The spriteBatch class to draw.</param>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (isAlive)
            {
                // The layer depth is 1/Y, as for sheep, so wolves and sheep share one depth
                // ordering.
                spriteBatch.Draw(sprite.Texture, Position, sprite.SourceRectangle, Color.White, 0.0f, Origin, Scale, SpriteEffects.None, 1.0f / Position.Y);
            }
        }
    }
}
