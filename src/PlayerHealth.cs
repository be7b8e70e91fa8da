/*
 * Builds a drawable component that loads the "PlayerHealth" model set through ModelLoader, derives
 * a collision box and sphere from the first model container's vertex data, and places the entity
 * at the given coordinates. Update only forwards to the base class, so the marker never moves by
 * itself. Draw is skipped once amIGarbage is set or while menu.atMenu is true. Otherwise it takes
 * the container named by State, bakes the entity's newTransforms into the root bone to get
 * absolute bone matrices, and renders each mesh with the active camera's view and projection. Draw
 * reads menu and Camera.ActiveCamera without a null check, so both must be assigned before the
 * first Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Obmetra
{
    public class PlayerHealth : Microsoft.Xna.Framework.DrawableGameComponent
    {
        ContentManager _content;

        public Entity entity;
        public float xMove;
        public float yMove;
        public float rotation;
        public Menu menu;
        public string color;

        float x = 0.0f;
        float y = 0.0f;
        float z = 0.0f;
        Matrix _forksTransform;

        public float xbounds = 30.0f;
        public float ybounds = 23.0f;

        public bool amIGarbage = false;
        public bool move = false;
        public float speed = 0.7f;
        public int moveCount = 0;
        public int hp = 50;

        /// <summary>
        /// Names the model container that Draw renders. It must equal some container's sname, or
        /// getModelContainer returns null and Draw throws.
        /// </summary>
        public string State = "regular";
        public int animationTime = 40;
        bool reverse = false;

        public PlayerHealth(Microsoft.Xna.Framework.Game game, ContentManager content, float x_, float y_, float z_)
            : base(game)
        {
            this._content = content;
            x = x_;
            y = y_;
            z = z_;

            // load models
            ModelLoader loader = new ModelLoader("Content/Models/PlayerHealth/");
            entity = loader.CreateEntity("PlayerHealth", _content);

            // The break after the first pass means only the first loaded container supplies both
            // collision volumes. An empty container list leaves them unchanged.
            foreach (ModelContainer modelContainer in entity.modelContainerArray)
            {
                entity.collision = GetBoundingBox(ref modelContainer.boneTransforms, modelContainer.model);
                entity.sphereCollision = GetBoundingSphere(ref modelContainer.boneTransforms, modelContainer.model);
                break;
            }

            // This runs after the volumes are built because set translates the collision box to
            // the new position.
            entity.set(x, y, z);
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            base.LoadGraphicsContent(loadAllContent);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        //Calculate the BoundingBox from the vertex data and transform to new parent space
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
        {
            // Meshes are processed in order. The first mesh's box seeds the result and each later
            // one is merged in, so with zero meshes the default box is returned.
            RGBoundingBox bounds = new RGBoundingBox();
            for (int i = 0; i < model.Meshes.Count; i++)
            {       //Process Meshes One at a time into array
                ModelMesh Mesh = model.Meshes[i];
                // The vertex count is the buffer size divided by the per-vertex size. For example,
                // a 3200-byte buffer of 32-byte VertexPositionNormalTexture vertices gives 100
                // vertices.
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
            // With no meshes this default sphere is returned, centred at the origin with radius
            // zero.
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
            if (!amIGarbage && !menu.atMenu)
            {
                
                Model model = entity.getModelContainer(State).model;
                Matrix[] boneTransforms = entity.getModelContainer(State).boneTransforms;
                // The root transform is saved, replaced by the entity's placement while the
                // absolute bone matrices are copied, and then restored. The shared Model object is
                // left as it was, and the placement ends up only in boneTransforms.
                Matrix savedRootTransform = model.Root.Transform;
                model.Root.Transform = entity.getModelContainer(State).newTransforms;
                model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                model.Root.Transform = savedRootTransform;

                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // Each mesh uses its parent bone's absolute matrix, which now includes the
                        // entity's position and rotation.
                        effect.World = boneTransforms[mesh.ParentBone.Index];  //Entity transforms.
                        effect.View = Camera.ActiveCamera.View;
                        effect.Projection = Camera.ActiveCamera.Projection;
                    }
                    mesh.Draw();
                }

                // The base Draw is called only when the marker is actually drawn.
                base.Draw(gameTime);
            }
        }
    }
}
