/*
 * Steering player missile. It loads its model and takes a bounding box and sphere from the first
 * model container for collision. Each Update turns its heading toward an angle derived from a
 * triangle of (0,0), (0,-6) and its own position, then advances along that heading. Other code
 * sets amIGarbage to retire it, after which Draw renders nothing. Drawing rebuilds bone transforms
 * from the container's newTransforms and uses the active camera.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace Obmetra
{
    public class PMissile : DrawableGameComponent
    {
        ContentManager _content;

        public Entity entity;
        public float xbounds = 30;
        public float ybounds = 23;
        /// <summary>
        /// Set when the missile hits something; Draw renders nothing once it is true.
        /// </summary>
        public bool amIGarbage = false;
        private float turnDegrees;
        public float xMove;
        public float yMove;
        public bool move = false;
        /// <summary>
        /// Distance moved per Update along the current heading.
        /// </summary>
        public float speed = .5f;
        public int moveCount = 0;
        /// <summary>
        /// Name of the model container Draw looks up; it stays "regular".
        /// </summary>
        private string State = "regular";
        private float x, y, z;
        public int animationTime = 1;
        private bool reverse = false;
        /// <summary>
        /// Builds the missile at (x_, y_, z_), turned about Z by rotation, in the same degree units
        /// Update passes to entity.rotate.
        /// </summary>
        public PMissile(Game game, ContentManager content, float x_, float y_, float z_, float rotation) : base(game)
		{
			_content = content;
            x = x_;
            y = y_;
            z = z_;
            ModelLoader loader = new ModelLoader(@"Content/Models/PMissile/");
            entity = loader.CreateEntity("PMissile", _content);

            // Only the first model container supplies the collision box and sphere; the loop
            // breaks after one pass.
            foreach (ModelContainer modelContainer in entity.modelContainerArray)
            {
                entity.collision = GetBoundingBox(ref modelContainer.boneTransforms, modelContainer.model);
                entity.sphereCollision = GetBoundingSphere(ref modelContainer.boneTransforms, modelContainer.model);
                break;
            }
            entity.set(x, y, z);
            entity.rotate(0, 0, rotation);
		}
        protected override void LoadGraphicsContent(bool loadAllContent)
        {

            base.LoadGraphicsContent(loadAllContent);
        }
        private Matrix _forksTransform;
        public override void Update(GameTime gameTime)
        {
            // Nothing moves while the Guide overlay is open.
            if(!Guide.IsVisible)
            {
                // A NaN angle leaves heading and velocity unchanged. Because xMove and yMove start
                // at zero, a NaN on the first frame keeps the missile still.
                Triangle tri = new Triangle(new Coordinate(0, 0), new Coordinate(0, -6), new Coordinate(entity.position.X, entity.position.Y));
                float angle = tri.getAngleA();
                if (!float.IsNaN(angle))
                {
                    // X exactly 0 takes this branch. The target heading is the negative of the
                    // angle here and the positive angle on the other side.
                    if (entity.position.X <= 0)
                    {
                        turnDegrees = -MathHelper.ToDegrees(angle) - entity.rotation.Z;

                        // Gaps larger than 100 degrees either way are closed in one step, smaller
                        // ones at 2 degrees per Update; turning from heading 0 toward 30 takes 15
                        // updates.
                        if (turnDegrees > 100 || turnDegrees < -100)
                            entity.rotate(0, 0, turnDegrees);
                        else if (turnDegrees > 0)
                            entity.rotate(0, 0, 2);
                        else if (turnDegrees < 0)
                            entity.rotate(0, 0, -2);
                        // Velocity comes from the heading: at 0 degrees the missile moves +0.5 in
                        // Y per update, and at 90 degrees it moves -0.5 in X.
                        xMove = (float)Math.Sin(MathHelper.ToRadians(entity.rotation.Z)) * speed * -1;
                        yMove = (float)Math.Cos(MathHelper.ToRadians(entity.rotation.Z)) * speed;
                    }
                    else if (entity.position.X >= 0)
                    {
                        if (MathHelper.ToDegrees(angle) != entity.rotation.Z)
                        {
                            turnDegrees = MathHelper.ToDegrees(angle) - entity.rotation.Z;
                            if (turnDegrees > 100 || turnDegrees < -100)
                                entity.rotate(0, 0, turnDegrees);
                            else if (turnDegrees > 0)
                                entity.rotate(0, 0, 2);
                            else if (turnDegrees < 0)
                                entity.rotate(0, 0, -2);
                        }
                        xMove = (float)Math.Sin(MathHelper.ToRadians(entity.rotation.Z)) * speed * -1;
                        yMove = (float)Math.Cos(MathHelper.ToRadians(entity.rotation.Z)) * speed;
                    }
                }
                // Applied every Update, even when no new heading was computed.
                entity.move(xMove, yMove, 0);
            }
            base.Update(gameTime);
        }
        /// <summary>
        /// Box around all mesh vertices in bone space, merged mesh by mesh; a model with no meshes
        /// returns a default RGBoundingBox.
        /// </summary>
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
        {
            RGBoundingBox _rgBoundingBox = new RGBoundingBox();

            for (int i = 0; i < model.Meshes.Count; i++)
            {
                ModelMesh mesh = model.Meshes[i];
                // The vertex count comes from reading the buffer as VertexPositionNormalTexture,
                // so the mesh must use that vertex layout.
                VertexPositionNormalTexture[] meshPoints = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(meshPoints);

                Vector3[] transformedVertexPositions = new Vector3[meshPoints.Length];
                for (int index = 0; index < transformedVertexPositions.Length; index++)
                {
                    // Each vertex is moved by its mesh's parent bone transform before bounding.
                    transformedVertexPositions[index] =
                        Vector3.Transform(meshPoints[index].Position, BoneTransforms[mesh.ParentBone.Index]);
                }

                RGBoundingBox meshBoundingBox = new RGBoundingBox().CreateFromPoints(transformedVertexPositions);
                if (i == 0)
                    _rgBoundingBox = meshBoundingBox;
                else
                    _rgBoundingBox = new RGBoundingBox().CreateMerged(_rgBoundingBox, meshBoundingBox);
            }
            return _rgBoundingBox;
        }
        /// <summary>
        /// Same vertex walk as GetBoundingBox, but it builds and merges XNA BoundingSpheres; a
        /// model with no meshes gives a default sphere.
        /// </summary>
        public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
        {
            BoundingSphere sphere = new BoundingSphere();
            for (int i = 0; i < model.Meshes.Count; i++)
            {
                ModelMesh mesh = model.Meshes[i];
                VertexPositionNormalTexture[] meshPoints = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(meshPoints);

                Vector3[] transformedVertexPositions = new Vector3[meshPoints.Length];
                for (int index = 0; index < transformedVertexPositions.Length; index++)
                {
                    transformedVertexPositions[index] =
                        Vector3.Transform(meshPoints[index].Position, BoneTransforms[mesh.ParentBone.Index]);
                }

                BoundingSphere meshBoundingSphere = BoundingSphere.CreateFromPoints(transformedVertexPositions);
                if (i == 0)
                    sphere = meshBoundingSphere;
                else
                    sphere = BoundingSphere.CreateMerged(sphere, meshBoundingSphere);
            }
            return sphere;
        }
        public override void Draw(GameTime gameTime)
        {
            if (!amIGarbage)
            {
                Model model = entity.getModelContainer(State).model;
                Matrix[] boneTransforms = entity.getModelContainer(State).boneTransforms;
                // The root transform is swapped for the container's newTransforms only long enough
                // to compute absolute bone transforms, then restored so the Model keeps its own
                // root.
                Matrix originalRoot = model.Root.Transform;
                model.Root.Transform = entity.getModelContainer(State).newTransforms;
                model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                model.Root.Transform = originalRoot;
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // Each mesh's world matrix comes from its parent bone; view and projection
                        // come from Camera.ActiveCamera.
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
