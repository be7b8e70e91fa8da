/*
 * Base class of the explosion and smoke effects. A subclass fills the protected tuning fields in
 * InitializeConstants; the constructor makes room for howManyEffects bursts of at most
 * maxNumParticles each, and every particle's size is multiplied by the given scale. AddParticles
 * starts a burst at a point in world units (the field is x ±30, y ±23); Update moves the live
 * particles and frees those past their lifetime; Draw puts each at its screen place on the shared
 * sprite batch, fading out over its life.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Obmetra
{
    public abstract class ParticleSystem : DrawableGameComponent
    {
        private static Random random = new Random();

        private SpriteBatch spriteBatch;
        private float scale;
        private ContentManager content;
        private Texture2D texture;
        private Vector2 origin;

        /// <summary>
        /// Every particle of the system; Draw shows the active ones.
        /// </summary>
        public Particle[] particles;
        private Queue<Particle> freeParticles;

        public float xbounds = 30f;
        public float ybounds = 23f;

        // Tuning fields, filled by the subclass's InitializeConstants.
        protected string textureFilename;
        protected float minInitialSpeed;
        protected float maxInitialSpeed;
        protected float minAcceleration;
        protected float maxAcceleration;
        protected float minLifetime;
        protected float maxLifetime;
        protected float minScale;
        protected float maxScale;
        protected int minNumParticles;
        protected int maxNumParticles;
        protected float minRotationSpeed;
        protected float maxRotationSpeed;
        protected SpriteBlendMode spriteBlendMode;

        protected ParticleSystem(Game game, int howManyEffects, SpriteBatch spriteBatch, float scale)
            : base(game)
        {
            this.spriteBatch = spriteBatch;
            this.scale = scale;
            content = new ContentManager(game.Services);

            InitializeConstants();

            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }
        }

        protected abstract void InitializeConstants();

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            texture = content.Load<Texture2D>(textureFilename);
            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            base.LoadGraphicsContent(loadAllContent);
        }

        /// <summary>
        /// Starts a burst of minNumParticles to maxNumParticles particles at where, as many as
        /// are free.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            int numParticles = random.Next(minNumParticles, maxNumParticles + 1);

            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                InitializeParticle(freeParticles.Dequeue(), where);
            }
        }

        /// <summary>
        /// Gives a particle a random direction, with its speed and acceleration along it, and a
        /// lifetime, size and spin, each random within its range.
        /// </summary>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            Vector2 direction = PickRandomDirection();

            float velocity = RandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration = RandomBetween(minAcceleration, maxAcceleration);
            float lifetime = RandomBetween(minLifetime, maxLifetime);
            float particleScale = RandomBetween(minScale, maxScale) * scale;
            float rotationSpeed = RandomBetween(minRotationSpeed, maxRotationSpeed);

            p.Initialize(where, velocity * direction, acceleration * direction,
                lifetime, particleScale, rotationSpeed);
        }

        protected virtual Vector2 PickRandomDirection()
        {
            float angle = RandomBetween(0, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        protected static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    p.Update(dt);
                    if (!p.Active)
                    {
                        freeParticles.Enqueue(p);
                    }
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(spriteBlendMode, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;

                // World to screen, as the other draws map it: x from -xbounds..xbounds onto the
                // width, y flipped onto the height.
                float x = (p.Position.X + xbounds) / (xbounds * 2) * Game.Window.ClientBounds.Width;
                float y = Game.Window.ClientBounds.Height - ((p.Position.Y + ybounds) / (ybounds * 2) * Game.Window.ClientBounds.Height);

                float normalizedLifetime = p.TimeSinceStart / p.Lifetime;
                Color color = new Color(1f, 1f, 1f, 1f - normalizedLifetime);

                spriteBatch.Draw(texture, new Vector2(x, y), null, color,
                    p.Rotation, origin, p.Scale, SpriteEffects.None, 0.0f);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
