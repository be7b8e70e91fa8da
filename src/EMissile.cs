/*
 * Defines a drawable missile that loads its models from one fixed directory and places and rotates
 * them once. It takes both a collision box and a collision sphere from its first model. When a
 * color is set, Draw alternates State between a light and a dark model before rendering the chosen
 * container with the active camera. Update adds nothing beyond the base behavior.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Obmetra
{
    public class EMissile : DrawableGameComponent
    {
        ContentManager _content;
        public Entity entity;
        public float xMove;
        public float yMove;

        Matrix _forksTransform;
        public float xbounds = 30f;
        public float ybounds= 23f;
        public bool amIGarbage = false;
        public bool move = false;
        public float speed = 0.4f;

        /// <summary>
        /// An empty color turns off the light cycle and leaves State at "regular"; any other value
        /// needs containers named "L" and "D" followed by that color.
        /// </summary>
        public String color = "";
        /// <summary>
        /// Calls remaining in the dark phase of the light cycle.
        /// </summary>
        public int lightCount = 0;
        
        float x;
        float y;
        float z;

        public int moveCount = 0;

        private String State = "regular";

        public int animationTime = 1;

        private bool reverse = false;

        /// <summary>
        /// Loads the containers whose files start with "Emissile_", then sets position and Z
        /// rotation on the entity; the rotation value is not kept in a field.
        /// </summary>
        public EMissile(Game game, ContentManager content, float x_, float y_, float z_, float rotation)
            : base(game)
        {

            _content = content;
            x = x_;
            y = y_;
            z = z_;

            ModelLoader mL = new ModelLoader("Content/Models/EMissile/");

            entity = mL.CreateEntity("Emissile", _content);
            // Only the first container is measured, for both the box and the sphere. If no files
            // matched, both collision fields keep the values Entity gave them.
            foreach (ModelContainer mC in entity.modelContainerArray)
            {
                entity.collision = GetBoundingBox(ref mC.boneTransforms, mC.model);
                entity.sphereCollision = GetBoundingSphere(ref mC.boneTransforms, mC.model);
                break;
            }

            entity.set(x, y, z);

            entity.rotate(0, 0, rotation);
            
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            base.LoadGraphicsContent(loadAllContent);
        }

        /// <summary>
        /// Handles neither movement nor collision; it only passes the call to the base class.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            
            
            base.Update(gameTime);
        }
        //gets the bounding box for the model
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
        {
            // Returned unchanged when the model has no meshes; otherwise replaced by the first
            // mesh's box.
            RGBoundingBox outBox = new RGBoundingBox();

            for (int index = 0; index < model.Meshes.Count; index++)
            {
                ModelMesh mesh = model.Meshes[index];
                // The vertex count is buffer bytes over vertex bytes, e.g. 640 / 32 = 20, which
                // holds only if every vertex in the buffer is VertexPositionNormalTexture.
                VertexPositionNormalTexture[] modelVertices = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(modelVertices);

                Vector3[] worldSpaceVertices = new Vector3[modelVertices.Length];
                for (int i = 0; i < modelVertices.Length; i++)
                {
                    worldSpaceVertices[i] = Vector3.Transform(modelVertices[i].Position, BoneTransforms[mesh.ParentBone.Index]);
                }


                RGBoundingBox partBox = new RGBoundingBox().CreateFromPoints(worldSpaceVertices);

                if (index == 0)
                    outBox = partBox;
                else
                    outBox = new RGBoundingBox().CreateMerged(outBox, partBox);
            }

            return outBox;
        }
        /// <summary>
        /// Merges per-mesh spheres built from bone-transformed vertices; the constructor stores the
        /// result as sphereCollision.
        /// </summary>
        public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
        {
            BoundingSphere outSphere = new BoundingSphere();

            for (int index = 0; index < model.Meshes.Count; index++)
            {
                ModelMesh mesh = model.Meshes[index];
                VertexPositionNormalTexture[] modelVertices = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData(modelVertices);

                Vector3[] worldSpaceVertices = new Vector3[modelVertices.Length];
                for (int i = 0; i < modelVertices.Length; i++)
                {
                    worldSpaceVertices[i] = Vector3.Transform(modelVertices[i].Position, BoneTransforms[mesh.ParentBone.Index]);
                }
                BoundingSphere partSphere = BoundingSphere.CreateFromPoints(worldSpaceVertices);
                if (index == 0)
                    outSphere = partSphere;
                else
                    outSphere = BoundingSphere.CreateMerged(outSphere, partSphere);
            }
            return outSphere;
        }
        /// <summary>
        /// Runs the light cycle before the garbage check, so the cycle keeps advancing even when
        /// nothing is drawn. A light call resets lightCount to 10, the next ten calls count it down
        /// through 9 to 0 on the dark model, and the call after that is light again: one light
        /// frame in every eleven.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            
            
                if (!color.Equals(""))
                {
                    if (lightCount <= 0)
                    {
                        State = "L" + color;
                        lightCount = 10;
                    }
                    else
                    {
                        lightCount--;
                        State = "D" + color;
                    }
                }
                
                
                if (!amIGarbage)
                {



                    Model theModelAnimated = entity.getModelContainer(State).model;
                    Matrix[] transformsAnimated = entity.getModelContainer(State).boneTransforms;

                    // Swaps in newTransforms as the root only while copying absolute bone
                    // matrices, then restores the root so the Model's own root is unchanged
                    // afterwards.
                    Matrix rootBoneTransform = theModelAnimated.Root.Transform;
                    theModelAnimated.Root.Transform = entity.getModelContainer(State).newTransforms;
                    theModelAnimated.CopyAbsoluteBoneTransformsTo(transformsAnimated);
                    theModelAnimated.Root.Transform = rootBoneTransform;

                    foreach (ModelMesh mesh in theModelAnimated.Meshes)
                    {
                        // Every effect is cast to BasicEffect. Unlike Block, alpha is never set
                        // here, so missiles draw with whatever alpha the effect already holds.
                        foreach (BasicEffect effect in mesh.Effects)
                        {

                            effect.World = transformsAnimated[mesh.ParentBone.Index];
                            //same as drawing a regular model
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
