/*
 * Drives the shepherd character by keeping two animation sheets, one without and one with the
 * staff, and every action method picks the matching sheet through hasStaff. Input methods such as
 * MoveUp or Swing set velocity, CurrentAction and the busy and attack flags for the current frame.
 * Update then advances the active sheet, moves Position and clears velocity, and Draw renders the
 * active sheet at Position. isBusy blocks new actions until the active animation reports
 * completion, and isDealingDamage tells other code when a swing reaches its last frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using FatSheepXboxGameLibrary;

namespace FatSheep
{
    public class Player
    {
        // Shepherd Info
        const float speed = 300.0f;
        const int spriteWidth = 100;
        const int spriteHeight = 150;
        const int yOffset = 135;
        const float waveRadius = 350f;
        const float staffRadius = 500f;
        public int totalSheep;
        public Vector2 Position;
        Vector2 velocity;
        public CharacterAction CurrentAction;
        public Direction direction = Direction.South;
        public bool isDealingDamage;
        public bool dealtDamage;
        public bool isBusy;     // used by update to keep doing animation
        AnimationSheet sprite;  // Standard Sprite
        AnimationSheet staffSprite;     // With Staff
        Texture2D tex;
        public bool hasStaff;
        /// <summary>
        /// The reach grows from 350 to 500 once hasStaff is set.
        /// </summary>
        public float CallRadius { get { return hasStaff ? staffRadius : waveRadius; } }
        public float Scale = 1.0f;

        // Shepherd Character properties
        Vector2 Origin
        {
            get
            {
                // Pivot for the plain sprite: at Scale 1 it is (52.5, 135), near the middle of a
                // 100 px frame and 135 px down its 150 px height, so Position marks a point near
                // the bottom of the figure.
                return new Vector2(105 * Scale / 2, yOffset * Scale);
            }
        }

        public Rectangle Rectangle
        {
            get
            {
                // The collision box is smaller than the frame and shifted 20 px right and down;
                // Position (400, 300) at Scale 1 gives X = 400 - 50 + 20 = 370, Y = (int)(300 -
                // 67.5) + 20 = 252, size 60 x 55. It uses the plain sprite's sizes even while the
                // staff sheet is drawn.
                return new Rectangle(
                    (int)(Position.X - spriteWidth * Scale / 2) + 20,
                    (int)(Position.Y - yOffset * Scale / 2) + 20,
                    (int)(60 * Scale),
                    (int)(55 * Scale));
            }
        }

        public void Load(ContentManager content)
        {
            // With a null ContentManager nothing is built and the sprite fields stay unset, so
            // every later call that touches them depends on Load having run with real content.
            if (content != null)
            {
                sprite = new AnimationSheet("shepherd", spriteWidth, spriteHeight);
                sprite.Load(content);
                sprite.addAnimation("idle", 0.26f, 0, 3, true, 2f);
                sprite.addAnimation("wave", 0.10f, 4, 7, true, .1f, true);
                sprite.addAnimation("walkSouth", 0.10f, 8, 11, true);
                sprite.addAnimation("walkEast", 0.10f, 12, 15, true);
                sprite.addAnimation("walkWest", 0.10f, 16, 19, true);
                sprite.addAnimation("walkNorth", 0.10f, 20, 23, true);

                // The staff sheet has 200 x 300 frames and registers the same idle, wave and walk
                // names and frame ranges as the plain sheet, so methods can switch sheets by
                // hasStaff alone; only this sheet has the atk animations, which is why Swing
                // requires the staff.
                staffSprite = new AnimationSheet("shepherdStaff", 200, 300);
                staffSprite.Load(content);
                staffSprite.addAnimation("idle", 0.26f, 0, 3, true, 2f);
                staffSprite.addAnimation("wave", 0.10f, 4, 7, true, .1f, true);
                staffSprite.addAnimation("walkSouth", 0.10f, 8, 11, true);
                staffSprite.addAnimation("walkEast", 0.10f, 12, 15, true);
                staffSprite.addAnimation("walkWest", 0.10f, 16, 19, true);
                staffSprite.addAnimation("walkNorth", 0.10f, 20, 23, true);
                staffSprite.addAnimation("atkSouth", 0.2f, 24, 25, false, 0f, true);
                staffSprite.addAnimation("atkEast", 0.2f, 26, 27, false, 0f, true);
                staffSprite.addAnimation("atkWest", 0.2f, 28, 29, false, 0f, true);
                staffSprite.addAnimation("atkNorth", 0.2f, 30, 31, false, 0f, true);

                // Spawn must follow the sheet setup because it calls Idle, which plays an
                // animation on one of the sheets.
                Spawn(Vector2.Zero);

                tex = content.Load<Texture2D>("Textures/dot");

                totalSheep = 0;
                velocity = Vector2.Zero;
            }
        }

        public void Spawn(Vector2 position)
        {
            Position = position;
            Idle();
        }

        public void Update(GameTime gameTime)
        {
            // Only the sheet matching hasStaff is advanced each frame.
            if (hasStaff)
            {
                staffSprite.UpdateAnimation(gameTime);
                // A finished animation releases the busy lock; while an attack is still running
                // and no hit has been counted, reaching its end frame raises isDealingDamage. This
                // class only clears dealtDamage, in Swing, and never sets it true, so other code
                // must mark the hit as used.
                if (staffSprite.IsCompleted())
                {
                    isBusy = false;
                }
                else if (CurrentAction == CharacterAction.Attack && !dealtDamage)
                    if (staffSprite.GetCurrentFrameIndex() == staffSprite.GetEndFrameIndex())
                        isDealingDamage = true;
            }
            else
            {
                sprite.UpdateAnimation(gameTime);

                // Animations Complete
                if (sprite.IsCompleted())
                {
                    isBusy = false;
                }
            }

            // Update Position
            if (CurrentAction == CharacterAction.Move)
            {
                // Each step is truncated to whole pixels: at 300 px/s and a 1/60 s frame the step
                // is 5 px, while a 3 ms frame gives 0.9 px, which truncates to 0 and leaves the
                // shepherd in place.
                Position.X += (int)(velocity.X * (float)gameTime.ElapsedGameTime.TotalSeconds);
                Position.Y += (int)(velocity.Y * (float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            // Velocity lasts one frame, so the move methods must be called every frame before
            // Update to keep walking; CurrentAction stays Move until another action or Idle
            // replaces it.
            velocity = Vector2.Zero;
        }

        public void MoveUp()
        {
            if (!isBusy)
            {
                // The walk animation is only requested when the shepherd was not already moving.
                if (CurrentAction != CharacterAction.Move)
                {
                    if (!hasStaff)
                        sprite.PlayAnimation("walkNorth");
                    else
                        staffSprite.PlayAnimation("walkNorth");
                }
                velocity.Y = -speed;
                CurrentAction = CharacterAction.Move;
            }
        }

        public void MoveDown()
        {
            if (!isBusy)
            {
                if (CurrentAction != CharacterAction.Move)
                {
                    if (!hasStaff)
                        sprite.PlayAnimation("walkSouth");
                    else
                        staffSprite.PlayAnimation("walkSouth");
                }
                velocity.Y = speed;
                CurrentAction = CharacterAction.Move;
            }
        }

        public void MoveLeft()
        {
            if (!isBusy)
            {
                // Unlike the vertical moves, this requests the walk animation on every call. If a
                // vertical move is also made in the same frame, velocity holds both axes at full
                // speed, for example (300, -300).
                if (!hasStaff)
                    sprite.PlayAnimation("walkWest");
                else
                    staffSprite.PlayAnimation("walkWest");
                velocity.X = -speed;
                CurrentAction = CharacterAction.Move;
            }
        }

        public void MoveRight()
        {
            if (!isBusy)
            {
                if (!hasStaff)
                    sprite.PlayAnimation("walkEast");
                else
                    staffSprite.PlayAnimation("walkEast");
                velocity.X = speed;
                CurrentAction = CharacterAction.Move;
            }
        }

        public void Wave()
        {
            if (!isBusy)
            {
                if (!hasStaff)
                    sprite.PlayAnimation("wave");
                else
                    staffSprite.PlayAnimation("wave");
                // Waving turns the shepherd to face South and holds isBusy until Update sees the
                // wave animation complete.
                CurrentAction = CharacterAction.Call;
                direction = Direction.South;
                isBusy = true;
            }
        }

        public void Swing()
        {
            // Busy prevents multiple frames of swiping
            if (!isBusy && hasStaff)
            {
                // The swing follows direction, which starts as South and which Wave resets to
                // South; no other method in this class changes it.
                switch (direction)
                {
                    case Direction.North: // North
                        staffSprite.PlayAnimation("atkNorth");
                        break;
                    case Direction.South: // South
                        staffSprite.PlayAnimation("atkSouth");
                        break;
                    case Direction.NorthWest:
                    case Direction.West:// West
                    case Direction.SouthWest:
                        staffSprite.PlayAnimation("atkWest");
                        break;
                    // NorthEast, like NorthWest, takes the side swing; directions without a case,
                    // such as East, fall to atkEast too.
                    case Direction.NorthEast:
                    default:
                        staffSprite.PlayAnimation("atkEast");
                        break;
                }
                // Both attack flags are cleared so that Update can raise isDealingDamage once this
                // swing reaches its end frame.
                CurrentAction = CharacterAction.Attack;
                isBusy = true;
                dealtDamage = false;
                isDealingDamage = false;
            }
        }

        // Called at the end of an action and has no keys are pressed
        public void Idle()
        {
            // Unlike the action methods, Idle ignores isBusy and does not clear it; it switches
            // the animation immediately.
            CurrentAction = CharacterAction.Idle;
            if (!hasStaff)
                sprite.PlayAnimation("idle");
            else
                staffSprite.PlayAnimation("idle");
            velocity = Vector2.Zero;
        }

        /// <summary>
        /// The staff sheet uses a fixed origin of (100, 265) in its 200 x 300 frames, not scaled
        /// like Origin. The layer depth is 1 / Position.Y, so it shrinks as the shepherd moves down
        /// the screen: Y = 100 gives 0.01 and Y = 500 gives 0.002.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Draw Actual Sprite
            if (hasStaff)
                spriteBatch.Draw(staffSprite.Texture, Position,
                   staffSprite.SourceRectangle, Color.White, 0.0f, new Vector2(100, 265), Scale, SpriteEffects.None, 1 / Position.Y);
            else
                spriteBatch.Draw(sprite.Texture, Position,
                    sprite.SourceRectangle, Color.White, 0.0f, Origin, Scale, SpriteEffects.None, 1 / Position.Y);
        }
    }
}
