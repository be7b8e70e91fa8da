/*
 * Builds a drawable projectile that loads the "Bullet" model set, takes its collision box and
 * sphere from the first container, and moves to its start coordinates when graphics content loads.
 * While the Guide is not shown, each Update moves the entity by xMove and yMove and counts the
 * step. Once its position leaves the open rectangle of ±xbounds by ±ybounds, it flags itself as
 * amIGarbage and stops moving. Draw renders the "regular" container with the active camera's
 * matrices until that flag is set. Movement is a fixed amount per Update call, not scaled by
 * elapsed time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Obmetra
{
    public class Bullet : Microsoft.Xna.Framework.DrawableGameComponent
    {
        ContentManager _content;

        public Entity entity;
        public float xMove;
        public float yMove;

        float x = 0.0f;
        float y = 0.0f;
        float z = 0.0f;
        Matrix _forksTransform;

        /// <summary>
        /// The bounds are exclusive, so a position of exactly 30 or −30 already counts as outside.
        /// </summary>
        public float xbounds = 30.0f;
        public float ybounds = 23.0f;

        public bool amIGarbage = false;
        public bool move = false;
        public float speed = 0.7f;
        public int moveCount = 0;

        /// <summary>
        /// This is private and never reassigned, so Draw always uses the "regular" container.
        /// </summary>
        string State = "regular";
        int animationTime = 1;
        bool reverse = false;

        public Bullet(Microsoft.Xna.Framework.Game game, ContentManager content, float x_, float y_, float z_)
            : base(game)
        {
            this._content = content;
            x = x_;
            y = y_;
            z = z_;

            // load models
            ModelLoader loader = new ModelLoader("Content/Models/Bullet/");
            entity = loader.CreateEntity("Bullet", _content);

            // Only the first container's volumes are used because of the break. An empty list
            // leaves them unset.
            foreach (ModelContainer modelContainer in entity.modelContainerArray)
            {
                entity.collision = GetBoundingBox(ref modelContainer.boneTransforms, modelContainer.model);
                entity.sphereCollision = GetBoundingSphere(ref modelContainer.boneTransforms, modelContainer.model);
                break;
            }
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            // Placement waits until graphics content loads. Before then, entity.position is still
            // its default of zero, which the bounds test would see.
            entity.set(x, y, z);
            base.LoadGraphicsContent(loadAllContent);
        }

        public override void Update(GameTime gameTime)
        {
            // The bullet freezes while the system Guide overlay is visible.
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                // The check comes before the move, so a bullet can overshoot once. For example, at
                // x = 29.5 with xMove = 0.7 it moves to 30.2, and the next Update marks it as
                // garbage. Nothing in this class clears the flag again.
                if (entity.position.X > -xbounds && entity.position.X < xbounds &&
                    entity.position.Y > -ybounds && entity.position.Y < ybounds)
                {
                    moveCount++;
                    entity.move(xMove, yMove, 0);
                }
                else
                {
                    amIGarbage = true;
                }
            }

            base.Update(gameTime);
        }

        //Calculate the BoundingBox from the vertex data and transform to new parent space
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms,Model model)
        {
            RGBoundingBox bounds = new RGBoundingBox();
            for (int i = 0; i < model.Meshes.Count; i++)
            {       //Process Meshes One at a time into array
                ModelMesh Mesh = model.Meshes[i];
                // The vertex count is the buffer size divided by the 32-byte vertex size. For
                // example, 3200 bytes gives 100 positions, each transformed by its parent bone.
                VertexPositionNormalTexture[] verticlebuffer = new VertexPositionNormalTexture[Mesh.VertexBuffer.SizeInBytes / 
                                                                                               VertexPositionNormalTexture.SizeInBytes];
                Mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(verticlebuffer);
                Vector3[] Verts = new Vector3[verticlebuffer.Length];
                for (int j = 0; j < Verts.Length; j++)
                    //Change to Parent Space to take into account bone and scale
                    Verts[j] = Vector3.Transform(verticlebuffer[j].Position, BoneTransforms[Mesh.ParentBone.Index]);
                 //Calculate the bounding box for the points in the mesh
                RGBoundingBox meshBox = new RGBoundingBox().CreateFromPoints(Verts);
                // Merge the new bounding box if this is not the first time through
                if (i == 0) bounds = meshBox;
                else bounds = new RGBoundingBox().CreateMerged(bounds, meshBox);
            }
            return bounds;
        }

        public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
        {
            BoundingSphere wholeModelBoundingSphere = new BoundingSphere();
            for (int i = 0; i < model.Meshes.Count; i++)
            {       //Process Meshes One at a time into array
                ModelMesh Mesh = model.Meshes[i];
                VertexPositionNormalTexture[] verticlebuffer = new VertexPositionNormalTexture[Mesh.VertexBuffer.SizeInBytes /
                                                                                               VertexPositionNormalTexture.SizeInBytes];
                Mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(verticlebuffer);
                Vector3[] Verts = new Vector3[verticlebuffer.Length];
                for (int j = 0; j < Verts.Length; j++)
                //Change to Parent Space to take into account bone and scale
                    Verts[j] = Vector3.Transform(verticlebuffer[j].Position, BoneTransforms[Mesh.ParentBone.Index]);

                BoundingSphere boundingSphere = BoundingSphere.CreateFromPoints(Verts);
                // Merge the new bounding sphere if this is not the first time through
                if (i == 0) wholeModelBoundingSphere = boundingSphere;
                else wholeModelBoundingSphere = BoundingSphere.CreateMerged(wholeModelBoundingSphere, boundingSphere);
            }
            return wholeModelBoundingSphere;
        }

        public override void Draw(GameTime gameTime)
        {
            if (!amIGarbage)
            {
                Model model = entity.getModelContainer(State).model;
                Matrix[] boneTransforms = entity.getModelContainer(State).boneTransforms;
                // The entity's placement is swapped into the root only while the absolute bones
                // are copied, and the shared model's own root is then restored.
                Matrix savedRootTransform = model.Root.Transform;
                model.Root.Transform = entity.getModelContainer(State).newTransforms;
                model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                model.Root.Transform = savedRootTransform;

                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.World = boneTransforms[mesh.ParentBone.Index];  //Entity transforms.
                        effect.View = Camera.ActiveCamera.View;
                        effect.Projection = Camera.ActiveCamera.Projection;
                    }
                    mesh.Draw();
                }
                
                // The base Draw runs only for live bullets.
                base.Draw(gameTime);
            }
        }
    }
}
