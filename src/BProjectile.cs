/*
 * Represents a moving projectile that can be drawn on screen and carries a collision box and
 * sphere. The constructor loads its model and computes both collision shapes from the first model
 * container's mesh vertices. It keeps the start position until graphics content loads, then places
 * the entity there. Each Update moves the entity by xMove and yMove until its position leaves the
 * ±xbounds by ±ybounds rectangle, which sets amIGarbage. Draw renders the container named by the
 * color string through the active camera, and stops drawing once the flag is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using System;

namespace Obmetra
{
    public class BProjectile : DrawableGameComponent
    {

        ContentManager _content;
        public Entity entity;
        /// <summary>
        /// Half-extents of the playfield: a projectile with X at or beyond ±30, or Y at or beyond
        /// ±23, is flagged in Update.
        /// </summary>
        public float xbounds = 30.0f;
        public float ybounds = 23.0f;
        /// <summary>
        /// Per-update step passed to entity.move; both default to zero, so the projectile stays
        /// still until the owner sets them.
        /// </summary>
        public float xMove;
        public float yMove;
        /// <summary>
        /// Update never clears this flag, and Draw skips all rendering while it is true.
        /// </summary>
        public bool amIGarbage = false;
        public bool move = false;
        private float x;
        private float y;
        private float z;
        public float speed = .6f;
        private Matrix _forksTransform;
        public int moveCount = 0;
        /// <summary>
        /// Key for the model container used in Draw; the constructor replaces "regular" with the
        /// color argument.
        /// </summary>
        private string State ="regular";
        private int animationTime = 1;
        private bool reverse = false;


        public BProjectile(
            Game game, ContentManager content,
            float x_, float y_, float z_, string color)
            : base(game)
        {
            _content = content;
            x = x_;
            y = y_;
            z = z_;

            ModelLoader modelLoader = new ModelLoader("Content/Models/BProjectile/");
            entity = modelLoader.CreateEntity("BProjectile", _content);
            
            // Only the first container feeds the collision shapes because the break ends the loop
            // after one pass; an empty array leaves both collision fields as they were.
            foreach (ModelContainer modelContainer in entity.modelContainerArray)
            {
                
                entity.collision = GetBoundingBox(ref modelContainer.boneTransforms, modelContainer.model);
                entity.sphereCollision = GetBoundingSphere(ref modelContainer.boneTransforms, modelContainer.model);
                break;
            }
            State = color;
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            // The position is applied here rather than in the constructor, so x, y and z hold the
            // start point until graphics content loads.
            entity.set(x, y, z);
            base.LoadGraphicsContent(loadAllContent);
        }

        public override void Update(GameTime gameTime)
        {
            // Movement and the bounds check pause while the Guide overlay is visible.
            if (!Guide.IsVisible)
            {
                // The check runs before the move, so an X of 29.8 with xMove 0.6 steps to 30.4 and
                // is flagged on the next Update; an X of exactly 30 already counts as out.
                if (entity.position.X <= -xbounds || entity.position.X >= xbounds ||entity.position.Y <= -ybounds || entity.position.Y >= ybounds)
                {

                    amIGarbage = true;
                }
                else
                {
                    moveCount+=1;
                    entity.move(xMove, yMove, 0);
                }
            }

            base.Update(gameTime);
        }
        /// <summary>
        /// Reads each mesh's vertices, moves them by the mesh's parent bone transform, boxes them,
        /// and merges the boxes; the first mesh's box seeds the merge, and a model with no meshes
        /// returns a default box.
        /// </summary>
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
        {
            var boundingBox = new RGBoundingBox();
            for (int index = 0; index < model.Meshes.Count; index++)
            {
                ModelMesh mesh = model.Meshes[index];
                // The vertex count assumes the buffer holds only this 32-byte format, so a
                // 3200-byte buffer gives 100 vertices.
                VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData(vertexData);
                Vector3[] points = new Vector3[vertexData.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = Vector3.Transform(vertexData[i].Position, BoneTransforms[mesh.ParentBone.Index]);
                }
                var partBox = new RGBoundingBox().CreateFromPoints(points);
                if (index == 0) boundingBox = partBox;
                else boundingBox = new RGBoundingBox().CreateMerged(boundingBox, partBox);
            }
            return boundingBox;
        }
        /// <summary>
        /// Walks the vertices the same way as GetBoundingBox but merges spheres; a model with no
        /// meshes yields a zero-radius sphere at the origin.
        /// </summary>
        public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
        {
            BoundingSphere boundingSphere = new BoundingSphere();
            for (int index = 0; index < model.Meshes.Count; index++)
            {
                ModelMesh mesh = model.Meshes[index];
                VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData(vertexData);
                Vector3[] points = new Vector3[vertexData.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = Vector3.Transform(vertexData[i].Position, BoneTransforms[mesh.ParentBone.Index]);
                }
                var partSphere = BoundingSphere.CreateFromPoints(points);
                if (index == 0) boundingSphere = partSphere;
                else boundingSphere = BoundingSphere.CreateMerged(boundingSphere, partSphere);
            }
            return boundingSphere;
        }

        public override void Draw(GameTime gameTime)
        {
            if (!amIGarbage)
            {
                Model model = entity.getModelContainer(State).model;
                Matrix[] boneTransforms = entity.getModelContainer(State).boneTransforms;
                // The root is swapped for the entity's transform so the absolute bone transforms
                // include its placement, then restored so the shared model's root is left
                // unchanged.
                Matrix savedRootTransform = model.Root.Transform;
                model.Root.Transform = entity.getModelContainer(State).newTransforms;
                model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                model.Root.Transform = savedRootTransform;

                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.World = boneTransforms[mesh.ParentBone.Index];
                        effect.View = Camera.ActiveCamera.View;
                        effect.Projection = Camera.ActiveCamera.Projection;
                    }
                    mesh.Draw();
                }

                base.Draw(gameTime);
            }
        }
    }
}
