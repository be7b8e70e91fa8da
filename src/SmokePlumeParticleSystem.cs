using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Obmetra
{
    /// <summary>
    /// A particle system for a plume of smoke: slow particles that rise, with the standard alpha
    /// blend on the smoke texture.
    /// </summary>
    public class SmokePlumeParticleSystem : ParticleSystem
    {
        public SmokePlumeParticleSystem(Game game, int howManyEffects, SpriteBatch spriteBatch, float scale)
            : base(game, howManyEffects, spriteBatch, scale) { }

        protected override void InitializeConstants()
        {
            textureFilename = "Content/Models/Explosions/smoke";

            minInitialSpeed = 2;
            maxInitialSpeed = 4;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 5.0f;
            maxLifetime = 7.0f;

            minScale = 0.5f;
            maxScale = 1.0f;

            minNumParticles = 7;
            maxNumParticles = 15;

            minRotationSpeed = -MathHelper.PiOver4 / 2.0f;
            maxRotationSpeed = MathHelper.PiOver4 / 2.0f;

            spriteBlendMode = SpriteBlendMode.AlphaBlend;

            DrawOrder = 100;
        }

        /// <summary>
        /// Upward, with a little spread to either side, so the smoke rises.
        /// </summary>
        protected override Vector2 PickRandomDirection()
        {
            float radians = RandomBetween(MathHelper.ToRadians(80), MathHelper.ToRadians(100));
            return new Vector2((float)Math.Cos(radians), (float)Math.Sin(radians));
        }
    }
}
