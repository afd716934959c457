/*
 * Models one player-controlled sheep. Each Move call sets a velocity for one frame only: Update
 * applies it and then clears it, so a Move call must come every frame the sheep should keep
 * walking. Load builds the animation sheet before calling Spawn, which plays an animation on it,
 * so Spawn is only usable after a Load with a non-null content manager. Update also plays a random
 * bleat on a timer, ends the busy state when a one-shot animation finishes, shrinks and spins a
 * falling sheep until it dies, and clears the called flag near the destination. Eat counts grazing
 * and calls Grow on the fifth point.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace FatSheepXboxGameLibrary
{
    public class Sheep
    {
        /// <summary>
        /// One generator shared by every sheep, used for the bleat interval, the sound choice and
        /// the scatter in CalledTo.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Pixels per second. Update multiplies it by the frame's elapsed seconds, so at 1/60 s a
        /// step is 5 pixels.
        /// </summary>
        private const float speed = 300;

        private const int spriteWidth = 100;
        private const int spriteHeight = 100;
        /// <summary>
        /// Origin uses (50, 80), so Position marks the point 50 pixels across and 80 pixels down
        /// the 100×100 frame, not its corner.
        /// </summary>
        private const int yOffset = 80;

        public Vector2 Position;
        private Vector2 velocity;

        private Vector2 Origin
        {
            get
            {
                return new Vector2(spriteWidth / 2, yOffset);
            }
        }

        /// <summary>
        /// Fixed 60×30 collision box: left = X − 50 + 20 = X − 30, top = Y − 40 + 20 = Y − 20. For
        /// Position (200, 300) it is (170, 280, 60, 30). It ignores scale, so a grown sheep keeps
        /// the same box.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return new Rectangle((int)Position.X - spriteWidth/2 + 20,
                                     (int)Position.Y - yOffset/2 + 20,
                                     60, 30);
            }
        }
        public CharacterAction CurrentAction;
        private AnimationSheet sprite;
        private Texture2D tex;

        /// <summary>
        /// Set by CalledTo and cleared by Update once the sheep is within 15 pixels of Destination.
        /// </summary>
        public bool wasCalled;
        public bool inPin;
        public bool isBig;
        /// <summary>
        /// Counts Eat calls since the last Spawn; Eat calls Grow when it reaches 5.
        /// </summary>
        private int grazePoints;
        /// <summary>
        /// Set by Eat and cleared by Update when the current animation reports completion; while
        /// true, every Move call is ignored.
        /// </summary>
        public bool isBusy;
        public bool isFalling;

        public Vector2 Destination = Vector2.Zero;
        private float scale = 1;
        private float rotation;

        public bool isAlive = true;

        /// <summary>
        /// Bleat interval in seconds, compared against elapsedTime in Update.
        /// </summary>
        private float timeSpan;
        private float elapsedTime;

        private SpriteEffects flip;

        public Sheep()
        {
        }

        public void Load(ContentManager content)
        {
            if (content != null)
            {
                sprite = new AnimationSheet("sheep", spriteWidth, spriteHeight);
                sprite.Load(content);
                // Next(3, 8) yields 3 to 7. The value is passed to the idle animation first and
                // only then raised by 4, so the bleat interval ends up between 7 and 11 seconds.
                timeSpan = random.Next(3, 8);
                sprite.addAnimation("idle", 0.26f, 0, 2, true, timeSpan);
                sprite.addAnimation("eat", 0.14f, 3, 5, false, 0, true);
                sprite.addAnimation("walk", 0.1f, 6, 8, true);
                sprite.addAnimation("baa", 0.2f, 3, 5, true, 8);

                // Spawn plays "idle", so it must come after the animations are added.
                Spawn(Vector2.Zero);
                
                tex = content.Load<Texture2D>("Textures/dot");
                
                timeSpan += 4;
            }
            // These resets run even when content is null, unlike the sprite setup above.
            elapsedTime = 0;
            isFalling = false;
            velocity = Vector2.Zero;
        }

        /// <summary>
        /// Spawns a new Sheep class at the given position with default vars.
        /// </summary>
        /// <param name="position">The new positon.</param>
        public void Spawn(Vector2 position)
        {
            Position = position;
            CurrentAction = CharacterAction.IDLE;
            sprite.PlayAnimation("idle");
            inPin = false;
            isBig = false;
            scale = 1;
            grazePoints = 0;
            isAlive = true;
            isBusy = false;
            rotation = 0;
            flip = SpriteEffects.None;
            
        }

        ///<summary>
        /// Updates the sheep 
        /// </summary>
        /// <param name ="gameTime">gameTime for framerate.</param>
        public void Update(GameTime gameTime, SoundBank soundBank)
        {
            // Accumulates real seconds. Subtracting timeSpan below, instead of zeroing, carries
            // leftover time into the next interval.
            elapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (elapsedTime > timeSpan)
            {
                String cueVar;
                // Next(1, 6) yields 1 to 5, so "baa3" and "baa" each play 2 times in 5 and "baa6"
                // 1 time in 5.
                switch (random.Next(1, 6))
                {
                    case 1:
                    case 2:
                        cueVar = "baa3";
                        break;
                    case 3:
                    case 4:
                        cueVar = "baa";
                        break;
                    case 5:
                    default:
                        cueVar = "baa6";
                        break;
                }
                Cue cue = soundBank.GetCue(cueVar);
                cue.Play();
                elapsedTime -= timeSpan;
            }
            sprite.UpdateAnimation(gameTime);
            if (wasCalled)
            {
                if ((Destination - Position).Length() < 15)
                {
                    wasCalled = false;
                }
            }
            if (sprite.IsCompleted())
            {
                isBusy = false;
            }
            
            // Shrinks by 0.01 per frame, not per second: a normal sheep (scale 1) takes about 100
            // frames and a grown one (scale 2) about 200. Once scale is at or below zero it is
            // pinned to 0, and the next Update takes the else branch and marks the sheep dead.
            if (isFalling && scale != 0)
            {
                scale = scale > 0 ? scale -= 0.01f : 0;
                rotation += 0.1f;
            }
            else if (isFalling)
            {
                isAlive = false;
            }

            if (CurrentAction == CharacterAction.IDLE)
            {
                sprite.PlayAnimation("idle");
            }
            if (CurrentAction == CharacterAction.MOVING)
            {
                // Each step is truncated to whole pixels. At speed 300 and 1/60 s the step is 5.0,
                // giving exactly 5 pixels.
                Position.X += (int)(velocity.X * (float)gameTime.ElapsedGameTime.TotalSeconds);
                Position.Y += (int)(velocity.Y * (float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            // Clearing velocity every frame means the sheep stops unless a Move call comes before
            // the next Update.
            velocity = Vector2.Zero;
        }
        public void Idle()
        {
            CurrentAction = CharacterAction.IDLE;
            sprite.PlayAnimation("idle");
            velocity = Vector2.Zero;
        }
        /// <summary>
        /// The walk animation is started only on the change into MOVING, so holding a direction
        /// does not restart it each frame. Ignored while busy.
        /// </summary>
        public void MoveUp()
        {
            if (!isBusy)
            {
                velocity.Y = -speed;
                if (CurrentAction != CharacterAction.MOVING)
                {
                    sprite.PlayAnimation("walk");
                }
                CurrentAction = CharacterAction.MOVING;
            }
        }
        public void MoveDown()
        {
            if (!isBusy)
            {
                velocity.Y = speed;
                if (CurrentAction != CharacterAction.MOVING)
                {
                    sprite.PlayAnimation("walk");
                }
                CurrentAction = CharacterAction.MOVING;
            }
        }
        public void MoveLeft()
        {
            if (!isBusy)
            {
                velocity.X = -speed;
                if (CurrentAction != CharacterAction.MOVING)
                {
                    sprite.PlayAnimation("walk");
                }
                // Moving left uses the art unflipped and moving right flips it, so the frames face
                // left.
                flip = SpriteEffects.None;
                CurrentAction = CharacterAction.MOVING;
            }
        }
        public void MoveRight()
        {
            if (!isBusy)
            {
                velocity.X = speed;
                if (CurrentAction != CharacterAction.MOVING)
                {
                    sprite.PlayAnimation("walk");
                }
                flip = SpriteEffects.FlipHorizontally;
                CurrentAction = CharacterAction.MOVING;
            }
        }
        /// <summary>
        /// Re-targets only when the new point is more than 100 pixels from the current Destination.
        /// Next(-50, 50) yields −50 to 49, and the same offset goes to X and Y, so the target lies
        /// on a diagonal through the call point. For example, a call at (400, 300) with offset 10
        /// gives (410, 310).
        /// </summary>
        public void CalledTo(Vector2 position)
        {
            float randomLocn;
            if ((Destination - position).Length() > 100)
            {
                wasCalled = true;
                randomLocn = random.Next(-50, 50);
                Destination.X = position.X + randomLocn;
                Destination.Y = position.Y + randomLocn;
            }
        }
        /// <summary>
        /// Sets isAlive to false, so Draw stops rendering the sheep even though its scale becomes
        /// 0.2.
        /// </summary>
        public void GetEaten()
        {
            CurrentAction = CharacterAction.EATEN;
            scale = 0.2f;
            isAlive = false;
        }
        /// <summary>
        /// Does not check isBusy; each call adds a graze point and starts the one-shot "eat"
        /// animation, whose completion clears isBusy in Update. Next(1, 4) yields 1 to 3, so
        /// "chomp2" plays 2 times in 3. The !isBig test makes Grow run once, on the fifth point.
        /// </summary>
        public void Eat(SoundBank soundBank)
        {
            grazePoints++;
            CurrentAction = CharacterAction.EATING;
            sprite.PlayAnimation("eat");
            isBusy = true;
            String cueVar;
            if (random.Next(1, 4) < 3)
                cueVar = "chomp2";
            else
                cueVar = "chowQuick";
            Cue cue = soundBank.GetCue(cueVar);
            cue.Play();
            if (grazePoints >= 5 && !isBig)
            {
                Grow(soundBank);
            }
        }
        /// <summary>
        /// Doubles the drawn size only; the collision Rectangle stays the same.
        /// </summary>
        public void Grow(SoundBank soundBank)
        {
            Cue cue = soundBank.GetCue("grow");
            cue.Play();
            isBig = true;
            scale = 2.0f;
        }
        /// <summary>
        /// Only sets flags; the shrink, spin and death happen across later Update calls.
        /// </summary>
        public void Fall()
        {
            CurrentAction = CharacterAction.FALLING;
            isFalling = true;
        }
        /// <summary>
        /// Draws the sheep onscreen at its current position.
        /// </summary>
        /// <param name="spriteBatch">The spriteBatch class to draw.</param>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (isAlive)
            {
                // The layer depth is 1/Y, so a sheep at Y = 200 gets 0.005 and one at Y = 400 gets
                // 0.0025.
                spriteBatch.Draw(sprite.Texture, Position, sprite.SourceRectangle, Color.White, rotation, Origin, scale, flip, 1.0f / Position.Y);
            }
        }
    }
}
