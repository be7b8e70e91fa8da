/*
 * Sets up a smoke effect for explosions by filling in the tuning fields inherited from
 * ParticleSystem: the smoke texture, slow particles at a steady speed, lifetimes of 1 to 2.5
 * seconds, sizes of one to two times the texture, 10 to 20 particles, and a gentle random spin. It
 * uses the standard alpha blend and draws above everything else.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Obmetra
{
    public class ExplosionSmokeParticleSystem : ParticleSystem
    {
        /// <summary>
        /// Passes every argument straight to the ParticleSystem constructor, including the shared
        /// SpriteBatch and the scale.
        /// </summary>
        public ExplosionSmokeParticleSystem(Game game, int howManyEffects, SpriteBatch spriteBatch,float scale)
            : base(game, howManyEffects, spriteBatch,scale)
        {
        }

        /// <summary>
        /// Only assigns fields inherited from ParticleSystem and does nothing else.
        /// </summary>
        protected override void InitializeConstants()
        {
            textureFilename = "Content/Models/Explosions/smoke";

            // Controls the initial particle velocity, in the particle effect's local space.
            minInitialSpeed = 10.0f;
            maxInitialSpeed = 15.0f;

            // Controls how particles get faster or slower over time. A value of 1
            // makes them move forward at a constant speed the whole time, while
            // higher or lower values make them speed up or slow down.
            minAcceleration = 0.0f;
            // Minimum and maximum are equal, so every particle gets the same acceleration value,
            // 0.
            maxAcceleration = 0.0f;

            // Controls how long particles stay active before disappearing.
            minLifetime = 1.0f;
            maxLifetime = 2.5f;

            // Controls the particle size, as a multiple of the texture size.
            minScale = 1.0f;
            maxScale = 2.0f;

            // Controls the number of particles that will be created each frame.
            // If these settings are greater than zero, the particle system will
            // automatically emit new particles while it is enabled.
            minNumParticles = 10;
            maxNumParticles = 20;

            // Controls how fast particles rotate. Half of all particles will spin
            // clockwise, while the other half spin counterclockwise, so there is
            // no need to specify negative minimum or maximum values.
            minRotationSpeed = -MathHelper.PiOver4;
            // The range is symmetric, plus or minus pi/4, so the spin goes either way and stays
            // below a quarter of pi in size.
            maxRotationSpeed = MathHelper.PiOver4;

            // Controls whether to use additive alpha blending, or the standard
            // alpha-blend operation. Different effects need different modes:
            // for instance fire uses additive blending, but smoke uses the
            // standard alpha blend.
            spriteBlendMode = SpriteBlendMode.AlphaBlend;

            // We override the DrawOrder. This will cause this explosion effect
            // to always be in front of everything else. For instance, if this
            // effect is created to visualize a gunshot, putting it in front of
            // everything else will ensure that nothing can block it from
            // being visible.
            DrawOrder = 100;
        }
    }
}
