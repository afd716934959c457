using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace FatSheepXboxGameLibrary
{
    /*
     *  AnimationSheet is a class extended from SpriteSheet.
     *  It will have the capability of holding a lists of animations,
     *  including adding animations and playing them back.
     */
    public class AnimationSheet : SpriteSheet
    {
        #region Public Property

        /// <summary>
        /// Frames are numbered row by row across the sheet. With 4 columns and 32x32 sprites, frame
        /// 6 sits at column 2, row 1, so the rectangle starts at (64, 32).
        /// </summary>
        public Rectangle SourceRectangle
        {
            get
            {
                return new Rectangle(
                    currentFrame % ColumnCount * spriteWidth, 
                    currentFrame / ColumnCount * spriteHeight,
                    spriteWidth,
                    spriteHeight);
            }
        }

        #endregion
        #region Private Member Variables

        /// <summary>
        /// Searched in insertion order by PlayAnimation, so when two animations share a name only
        /// the first added is ever played.
        /// </summary>
        private List<Animation> animations;
        private int currentFrame;
        private Animation currentAnimation;
        /// <summary>
        /// Seconds gathered since the last frame step. The step subtracts the frame time instead of
        /// zeroing it, so leftover time carries into the next frame.
        /// </summary>
        private float elapsedTime;

        #endregion
        #region Constructor and Initialization

        public AnimationSheet(string filePath, int spriteWidth, int spriteHeight) 
            : base(filePath, spriteWidth, spriteHeight)
        {
            animations = new List<Animation>();
            currentFrame = 0;
            currentAnimation = null;
            elapsedTime = 0.0f;
        }

        /// <summary>
        /// Add a new animation.
        /// <para>aniName: animation name</para>
        /// <para>playSpeed: how long a frame will remain in this animation</para>
        /// <para>beginI: the index of the first frame in this animation</para>
        /// <para>endI: the index of the last frame in this animation</para>
        /// <para>isLooping: whether this animation will loop</para>
        /// </summary>
        public void addAnimation(string aniName, float playSpeed, int beginI, int endI, bool isLooping)
        {
            Animation newAnimation = new Animation(aniName, playSpeed, beginI, endI, isLooping);
            animations.Add(newAnimation);
        }

        /// <summary>
        /// Add a new animation with the capability of specifying a loopDelay.
        /// </summary>
        public void addAnimation(string aniName, float playSpeed, int beginI, int endI, bool isLooping, float loopDelay)
        {
            Animation newAnimation = new Animation(aniName, playSpeed, beginI, endI, isLooping, loopDelay);
            animations.Add(newAnimation);
        }

        /// <summary>
        /// Add a new animation with the capability of specifying a loopDelay.
        /// </summary>
        /// <param name="nonInterruptable">When a nonInterruptable animation is playing, another animation cannot override it.</param>
        public void addAnimation(string aniName, float playSpeed, int beginI, int endI, bool isLooping, float loopDelay, bool nonInterruptable)
        {
            Animation newAnimation = new Animation(aniName, playSpeed, beginI, endI, isLooping, loopDelay, nonInterruptable);
            animations.Add(newAnimation);
        }

        /// <summary>
        /// A list of standard animations defined for game characters.
        /// </summary>
        public void addStandardCharacterAnimations()
        {
            // idleSouth
            Animation newAnimation = new Animation("idleSouth", 0.3f, 0, 3, true);
            animations.Add(newAnimation);
            // walkSouth
            newAnimation = new Animation("walkSouth", 0.2f, 4, 7, true);
            animations.Add(newAnimation);
            // walkWest
            newAnimation = new Animation("walkWest", 0.2f, 8, 11, true);
            animations.Add(newAnimation);
            // walkEast
            newAnimation = new Animation("walkEast", 0.2f, 12, 15, true);
            animations.Add(newAnimation);
            // walkNorth
            newAnimation = new Animation("walkNorth", 0.2f, 16, 19, true);
            animations.Add(newAnimation);
            // attackSouth
            newAnimation = new Animation("attackSouth", 0.5f, 20, 21, false);
            animations.Add(newAnimation);
            // attackWest
            newAnimation = new Animation("attackWest", 0.5f, 24, 25, false);
            animations.Add(newAnimation);
            // attackEast
            newAnimation = new Animation("attackEast", 0.5f, 28, 29, false);
            animations.Add(newAnimation);
            // attackNorth
            newAnimation = new Animation("attackNorth", 0.5f, 32, 33, false);
            animations.Add(newAnimation);
            // hurt
            newAnimation = new Animation("hurt", 0.8f, 36, 36, false);
            animations.Add(newAnimation);
            // dead
            newAnimation = new Animation("dead", 0.5f, 38, 38, false);
            animations.Add(newAnimation);
        }

        #endregion
        #region Public Method

        /// <summary>
        /// Update animation.
        /// </summary>
        public void UpdateAnimation(GameTime gameTime)
        {
            // With no current animation, time does not build up, so nothing is carried into the
            // next PlayAnimation.
            if (currentAnimation != null)
            {
                elapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // the first time when this animation reaches the end
                if (currentFrame == currentAnimation.EndIndex && currentAnimation.IsLoop)
                {
                    // mark this animation as completed
                    currentAnimation.Completed = true;

                    // if there is a loop delay, just elapse time and do nothing
                    if (elapsedTime > currentAnimation.LoopDelay)
                    {
                        currentFrame = currentAnimation.BeginIndex;
                        // Only the delay is subtracted, so time beyond the delay counts toward the
                        // first frame of the next cycle.
                        elapsedTime -= currentAnimation.LoopDelay;
                    }
                }
                else if (elapsedTime > currentAnimation.PlaySpeed)
                {
                    // At most one frame moves forward per update, even when a long frame time is
                    // more than twice the play speed. The rest of the time carries over.
                    currentFrame++;
                    if (currentFrame > currentAnimation.EndIndex)
                    {
                        // mark this animation as completed
                        currentAnimation.Completed = true;

                        if (currentAnimation.IsLoop == true)
                        {
                            currentFrame = currentAnimation.BeginIndex;
                        }
                        else
                        {
                            // A one-shot animation stays on its last frame and keeps reporting
                            // Completed until it is played again or reset.
                            currentFrame = currentAnimation.EndIndex; // stop
                        }
                    }
                    elapsedTime -= currentAnimation.PlaySpeed;
                }
            }
        }

        /// <summary>
        /// Change to another animation.
        /// </summary>
        public void PlayAnimation(string animationName)
        {
            // Setting this to true early skips the search below, so the current animation keeps
            // playing and is not restarted.
            bool found = false;
            // if current animation is not null
            if (currentAnimation != null)
            {
                // find out whether it is just a duplication that player attempts to play
                if (currentAnimation.Name == animationName)
                {
                    // Playing the same name again does not restart it. Call ResetAnimation to
                    // replay from the first frame.
                    found = true;
                }

                // if it is not, check to see if the current animation is nonInterruptable
                // and it's currently not completed
                else if (currentAnimation.NonInterruptable && !currentAnimation.Completed)
                {
                    // A non-interruptable animation blocks every other name only until it first
                    // completes. After that any animation can replace it.
                    found = true; // mark as found so no other animations can override it
                }
            }
            // loop thram the animations container to find the animation player attempts to play
            for (int i = 0; i < animations.Count && !found; i++)
            {
                // A name not in the list leaves the current animation and its frame unchanged.
                if (animations[i].Name == animationName)
                {
                    found = true;
                    currentAnimation = animations[i];
                    elapsedTime = 0.0f;
                    currentFrame = currentAnimation.BeginIndex;
                    // Completed is stored on the shared Animation object, so it is cleared here
                    // each time the animation starts.
                    currentAnimation.Completed = false;
                }
            }
        }

        /// <summary>
        /// Whether the current animation is completed
        /// </summary>
        public bool IsCompleted()
        {
            // Throws if no animation has been played yet or after ClearAnimation, because
            // currentAnimation is null.
            return currentAnimation.Completed;
        }

        /// <summary>
        /// Reset the elapsed time and set frame index to the begin of current animation.
        /// </summary>
        public void ResetAnimation()
        {
            elapsedTime = 0.0f;
            if (currentAnimation != null)
            {
                currentFrame = currentAnimation.BeginIndex;
                currentAnimation.Completed = false;
            }
        }

        /// <summary>
        /// Make the current Animation null.
        /// </summary>
        public void ClearAnimation()
        {
            // The current frame is kept, so SourceRectangle still shows the last frame, but
            // UpdateAnimation stops moving forward.
            currentAnimation = null;
        }

        #endregion

        public int GetCurrentFrameIndex()
        {
            return currentFrame;
        }

        public int GetEndFrameIndex()
        {
            // Throws when there is no current animation, the same as IsCompleted.
            return currentAnimation.EndIndex;
        }
    }
}
