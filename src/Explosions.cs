/*
 * Queues screen positions for explosions and turns each into a burst of fire and smoke particles.
 * LoadGraphicsContent creates one sprite batch and registers three particle systems with the game,
 * replacing any left from an earlier load. Update then drains explosionRequestList, sending each
 * position to both the explosion and smoke systems. The particle systems draw themselves as game
 * components, and graphics must be set before content loads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;


namespace Obmetra
{
    public class Explosions : DrawableGameComponent
    {
        ContentManager _content;

        public Texture2D play;
        public Texture2D logo;
        public Texture2D controls;
        public Texture2D instructions;

        public SpriteBatch spriteBatch;

        Matrix _forksTransform;

        public float xbounds = 30f;
        public float ybounds = 23f;

        public bool atMenu = true;


        public GraphicsDeviceManager graphics;
        private float scale;

        




        public ExplosionParticleSystem explosion;
        public ExplosionSmokeParticleSystem smoke;
        public SmokePlumeParticleSystem smokePlume;

        /// <summary>
        /// Other code adds positions here between updates; each queued position produces one burst
        /// at the next Update, which empties the list.
        /// </summary>
        public List<Vector2> explosionRequestList = new List<Vector2>();


        
        
        const float TimeBetweenExplosions = 2.0f;
        float timeTillExplosion = 0f;

        /// <summary>
        /// scale is kept and handed to every particle system created at load time.
        /// </summary>
        public Explosions(Game game, ContentManager content, float scale)
            : base(game)
        {
            _content = content;
            this.scale = scale;
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {




            // Set graphics before the content loads; the particle systems need this sprite batch
            // and are added to the game here, so they exist only after loading. Systems from an
            // earlier load are taken out first.
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            this.Game.Components.Remove(explosion);
            this.Game.Components.Remove(smoke);
            this.Game.Components.Remove(smokePlume);
            
            explosion = new ExplosionParticleSystem(this.Game, 1, spriteBatch, scale);
            this.Game.Components.Add(explosion);
            smoke = new ExplosionSmokeParticleSystem(this.Game, 2, spriteBatch, scale);
            this.Game.Components.Add(smoke);
            smokePlume = new SmokePlumeParticleSystem(this.Game, 9, spriteBatch, scale);
            this.Game.Components.Add(smokePlume);

            
            base.LoadGraphicsContent(loadAllContent);
        }

        public override void Update(GameTime gameTime)
        {
            
            // Walks from the end so RemoveAt never shifts an entry still to be visited; as a
            // result, requests are handled newest first.
            int i = (explosionRequestList.Count - 1);
            while (i >= 0)
            {
                UpdateExplosions(explosionRequestList[i]);
                explosionRequestList.RemoveAt(i);
                i--;
            }
            
            base.Update(gameTime);
        }

        /// <summary>
        /// Overwrites the given position with the bottom center of the viewport before use, so the
        /// plume always starts there.
        /// </summary>
        private void UpdateSmokePlume(Vector2 where)
        {
            where.X = graphics.GraphicsDevice.Viewport.Width / 2;
            where.Y = graphics.GraphicsDevice.Viewport.Height;
            smokePlume.AddParticles(where);
        }

        private void UpdateExplosions(Vector2 where)
        {
            
            // Both systems receive the same point, so the smoke starts where the fire does.
            explosion.AddParticles(where);
            smoke.AddParticles(where);
        }

        /// <summary>
        /// Only calls the base; the particle systems are separate components and draw on their own.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
     
    }
}
