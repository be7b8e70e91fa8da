using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Obmetra
{
    /// <summary>
    /// A particle system that creates an explosion effect.
    /// </summary>
    public class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(Game game, int howManyEffects, SpriteBatch spriteBatch, float scale)
            : base(game, howManyEffects, spriteBatch, scale) { }

        protected override void InitializeConstants()
        {
            // Fast, short-lived additive burst: 20–30 particles lasting 0.5–1 s.
            textureFilename = "Content/Models/Explosions/explosion";

            minInitialSpeed = 10;
            maxInitialSpeed = 15;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.5f;
            maxLifetime = 1.0f;

            minScale = 0.3f;
            maxScale = 1.0f;

            minNumParticles = 20;
            maxNumParticles = 30;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            spriteBlendMode = SpriteBlendMode.Additive;

            // A high draw order puts explosions on top of the scene.
            DrawOrder = 200;
        }

        /// <summary>
        /// Initialize per-particle variables, and then pass it to the base
        /// ParticleSystem class to finish filling in the appropriate values
        /// </summary>
        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);

            // A constant deceleration that brings each particle to a stop exactly at the end of
            // its life; e.g. speed 12 over 0.75 s gives -16 per second squared.
            p.Acceleration = -p.Velocity / p.Lifetime;
        }
    }
}
