/*
 * Plays a short burst of sprite particles of one of three types (grass, wood or wool) that start
 * upward, fall under gravity and spin until the effect's lifetime runs out. The constructor picks
 * rotation, lifetime and velocity ranges from the type and spawns every particle at the given
 * point. Update then moves the particles and grows their shared rotation each frame, and Draw
 * renders them while the effect is alive. Once elapsed time reaches the lifetime, both stop for
 * good.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FatSheepXboxGameLibrary
{
    class Particle
    {
        public Vector2 velocity, position;
        public float scale;


        public Particle(Vector2 vel, Vector2 pos, float size)
        {
            velocity = vel;
            position = pos;
            scale = size;
        }
    }

    class Effect
    {
        #region Fields
        /// <summary>
        /// Shared by all effects, so several effects built in the same frame still get different
        /// random values.
        /// </summary>
        private static readonly Random random = new Random();
        private Texture2D texture;
        private Vector2 position;
        private float rotation;
        private EffectType type;
        private List<Particle> particles;
        private float timeSpan;
        private float elapsed;
        private bool isAlive;
        private Vector2 origin;
        #endregion

        #region Constructor

        public Effect()
        {
        }

        public Effect(EffectType typeOfEffect, Texture2D tex, Vector2 pos)
        {
            Vector2 v = Vector2.Zero;
            elapsed = 0.0f;
            isAlive = true;

            switch (typeOfEffect)
            {
                case EffectType.grass:
                    texture = tex;
                    position = pos;
                    rotation = 0.30f;
                    timeSpan = 1.0f;
                    break;
                case EffectType.wood:
                    texture = tex;
                    position = pos;
                    rotation = 0.6f;
                    timeSpan = 1.5f;
                    break;
                case EffectType.wool:
                    texture = tex;
                    position = pos;
                    rotation = 0.50f;
                    timeSpan = 0.8f;
                    break;
            }

            origin = new Vector2(tex.Width / 2, tex.Height / 2);

            particles = new List<Particle>();
            type = typeOfEffect;

            // The upper bound of Random.Next is exclusive, so each effect gets 4 or 5 particles.
            int loopCount = random.Next(4, 6);
            for (int i = 0; i < loopCount; i++)
            {
                switch (typeOfEffect)
                {
                    case EffectType.grass:
                        // Negative Y points up on screen, so grass particles start rising at 4 to
                        // 7 pixels per update with a sideways speed of -8 to 7.
                        v = new Vector2(random.Next(-8, 8), random.Next(4, 8) * -1);
                        break;
                    case EffectType.wood:
                        v = new Vector2(random.Next(-6, 6), random.Next(5, 12) * -1);
                        break;
                    case EffectType.wool:
                        v = new Vector2(random.Next(-4, 4), random.Next(3, 6) * -1);
                        break;
                }
                // Scale is 1 to 17 tenths, so 0.1 to 1.7 times the texture size.
                Particle p = new Particle(v, pos, random.Next(1, 18) *0.1f);

                particles.Add(p);
            }
        }
        #endregion

        #region Methods
        public void Update(GameTime gameTime)
        {
            if (isAlive)
            {
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (elapsed < timeSpan)
                {
                    foreach (Particle p in particles)
                    {
                        // Gravity adds 9.8 times the elapsed seconds to the vertical speed, but
                        // the position moves by the whole velocity each update, so speeds are in
                        // pixels per update rather than per second.
                        p.velocity.Y += 9.8f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        p.position += p.velocity;
                    }
                    // Rotation grows by its own value times the frame time, which compounds: at 60
                    // updates per second a rotation of 0.3 reaches about 0.81 after one second.
                    rotation += rotation * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                    isAlive = false;
            }
        }

        public void Draw(SpriteBatch sb, GameTime gameTime)
        {
            if (isAlive)
            {
                // Layer depth is 1 over the particle's Y, the same scheme Level uses for object
                // tiles, so particles lower on screen get smaller depth values.
                foreach (Particle p in particles)
                    sb.Draw(texture, p.position, null, Color.White, rotation, origin, p.scale, SpriteEffects.None, 1.0f / p.position.Y);
            }
        }

        public void Unload()
        {
            particles = null;
            texture = null;
        }
        #endregion
    }
}
