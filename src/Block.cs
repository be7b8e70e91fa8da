/*
 * Defines a drawable game block and the loader that builds its models. ModelLoader turns each
 * content file named after a prefix into a keyed model container of an Entity. Block builds three
 * such entities: its colored model plus short and long grey variants. It places and rotates all
 * three alike and gives each the collision box measured on the colored model. Update drives a
 * random fade cycle whose level Draw applies as effect alpha, and Draw renders the model chosen by
 * State and the grey flags, then for a while overlays a health bar scaled by hp over maxHP.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Obmetra
{
    public class Block : DrawableGameComponent
    {
        ContentManager _content;
        public Entity entity;
        public float xMove;
        public float yMove;
        public Menu menu;
        public float rotation;

        //BossHealth
        public SpriteBatch spriteBatch;
        public Texture2D bh;
        /// <summary>
        /// Frame counter of the fade cycle: it counts up to fadeCountMax while the block is opaque,
        /// then down to zero while the block is held at fadeLow.
        /// </summary>
        private int fadeCount;
        public String color;

        Matrix _forksTransform;
        /// <summary>
        /// Half-extents of the visible world area; Draw maps an X in [-xbounds, xbounds] and a Y in
        /// [-ybounds, ybounds] onto the window to place the health bar.
        /// </summary>
        public float xbounds = 30f;
        public float ybounds = 23f;
        public bool amIGarbage = false;
        public bool move = false;
        public float speed = 0.1f;
        
        float x;
        float y;
        float z;

        public int moveCount = 0;

        /// <summary>
        /// The ratio hp / maxHP sets the drawn width of the health bar, so hp above maxHP stretches
        /// it past the base width.
        /// </summary>
        public float hp = 10;
        public float maxHP = 10;

        /// <summary>
        /// Key of the model container to draw. It must match a suffix loaded by ModelLoader in
        /// whichever entity Draw picks, e.g. "regular" for a file named RedBlock_regular.
        /// </summary>
        public String State = "regular";

        /// <summary>
        /// Chooses the long grey model over the short one, and matters only while both Grey and
        /// GreyToggle are true.
        /// </summary>
        public bool isLong = false;

        public int animationTime = 40;
        
        private bool reverse = false;

        //fadeThings
        public bool faded;
        public bool fadeTrigger;
        /// <summary>
        /// Alpha used while faded: 1 is opaque, and a started fade lowers it by fadePoint each
        /// update until it is no longer above fadeLow. With the defaults that is 1 down to about
        /// 0.5 in steps of 0.05, roughly ten updates.
        /// </summary>
        public float fadeLevel;
        public float fadeLow;
        public float fadePoint;
        public int fadeCountMax;

        //collision
        public int collisionTime;

        public GraphicsDeviceManager graphics;

        //grey
        public bool Grey = false;
        public bool GreyToggle = false;
        public Entity greyEntity;
        public Entity greyLongEntity;

        /// <summary>
        /// Loads the colored model from contentLocation under the prefix colorBlock + "Block" and
        /// the grey models from fixed directories. It then gives all three the same collision box,
        /// position and Z rotation, so switching between them keeps the block in place.
        /// </summary>
        public Block(Game game, ContentManager content, float x_, float y_, float z_, String contentLocation, String colorBlock, float rotation_)
            : base(game)
        {


            _content = content;
            x = x_;
            y = y_;
            z = z_;
            //fade
            faded = false;
            fadeTrigger = false;
            fadeLevel = 1f;
            fadeLow = 0.5f;
            fadePoint = 0.05f;
            fadeCountMax = 120;

            // The health bar shows while collisionTime is positive; Draw takes one off per drawn
            // frame, so the bar stays up for the first 90 drawn frames unless other code raises it
            // again.
            collisionTime = 90;

            ModelLoader mL = new ModelLoader(contentLocation);
            ModelLoader greyLoader = new ModelLoader("Content/Models/GreyBlock/");
            ModelLoader greyLongLoader = new ModelLoader("Content/Models/GreyBlockLong/");

            entity = mL.CreateEntity(colorBlock + "Block", _content);
            greyEntity = greyLoader.CreateEntity("GreyBlock", _content);
            greyLongEntity = greyLongLoader.CreateEntity("GreyBlock", _content);

            // Only the colored entity's first container is measured, and its box is copied to both
            // grey entities. If no model files matched, the loop body never runs and every
            // collision field keeps the value Entity gave it.
            foreach (ModelContainer mC in entity.modelContainerArray)
            {
                entity.collision = GetBoundingBox(ref mC.boneTransforms, mC.model);
                greyEntity.collision = GetBoundingBox(ref mC.boneTransforms, mC.model);
                greyLongEntity.collision = GetBoundingBox(ref mC.boneTransforms, mC.model);
                break;
            }

            color = colorBlock;

            rotation = rotation_;
            entity.set(x, y, z);
            greyEntity.set(x, y, z);
            greyLongEntity.set(x, y, z);

            entity.rotate(0, 0, rotation);
            greyEntity.rotate(0, 0, rotation);
            greyLongEntity.rotate(0, 0, rotation);
            
        }

        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            




            // graphics must already be assigned by whoever created the block, or this line throws
            // before any content loads.
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);

            // Starting at the maximum lets the first Update of a faded block roll for a fade at
            // once instead of counting up first.
            fadeCount = fadeCountMax;
            
              bh = _content.Load<Texture2D>("Content/Models/BossHealth/HealthMeter");
           

            base.LoadGraphicsContent(loadAllContent);
        }

        /// <summary>
        /// While a faded block is opaque and idle, it counts fadeCount up to fadeCountMax, then
        /// rolls 0 to 10 each update and starts a fade on 6 to 10, five outcomes in eleven. A
        /// started fade lowers fadeLevel to fadeLow, holds it there while fadeCount counts down to
        /// zero, then snaps back to 1. With the defaults that is about 10 updates fading, 120
        /// holding and 120 counting up before the next roll.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The exact comparison with 1 works because this class only ever resets fadeLevel to
            // exactly 1 when a fade ends.
            if (faded && fadeLevel == 1 && !fadeTrigger && fadeCount >= fadeCountMax)
            {
                Random ran = new Random();
                int ranNum = ran.Next(11);

                if (ranNum > 5)
                {
                    fadeTrigger = true;
                }
                else fadeTrigger = false;
            }
            else if (faded && fadeLevel == 1 && !fadeTrigger && fadeCount < fadeCountMax) {
                fadeCount++;
            }
            else if (faded)
            {
                if (fadeTrigger)
                {
                    if (fadeLevel > fadeLow)
                    {
                        fadeLevel -= fadePoint;
                    }
                    else if (fadeCount > 0) fadeCount--;
                    else
                    {
                        // Restoring exactly 1 while fadeCount is zero sends the following updates
                        // into the count-up branch.
                        fadeLevel = 1;
                        fadeTrigger = false;
                    }
                }
                else fadeLevel = 1;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Reads each mesh's vertices, moves them by the matrix of the mesh's parent bone, builds
        /// one box per mesh and merges the boxes. A model with no meshes returns the freshly
        /// constructed starting box.
        /// </summary>
        public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
        {
            RGBoundingBox outBox = new RGBoundingBox();

            for (int index = 0; index < model.Meshes.Count; index++)
            {
                ModelMesh mesh = model.Meshes[index];
                // The element count is the buffer's byte size divided by the vertex size, which
                // assumes the buffer holds only VertexPositionNormalTexture data; e.g. 960 bytes
                // at 32 bytes per vertex gives 30 vertices.
                VertexPositionNormalTexture[] modelVertices = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
                mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(modelVertices);

                Vector3[] worldSpaceVertices = new Vector3[modelVertices.Length];
                for (int i = 0; i < modelVertices.Length; i++)
                {
                    worldSpaceVertices[i] = Vector3.Transform(modelVertices[i].Position, BoneTransforms[mesh.ParentBone.Index]);
                }


                RGBoundingBox partBox = new RGBoundingBox().CreateFromPoints(worldSpaceVertices);

                // The first mesh seeds the result, so the starting box is never merged in.
                if (index == 0)
                    outBox = partBox;
                else
                    outBox = new RGBoundingBox().CreateMerged(outBox, partBox);
            }

            return outBox;
        }
        /// <summary>
        /// Uses the same vertex walk as GetBoundingBox, but builds and merges XNA bounding spheres
        /// instead of boxes.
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
        /// Draws nothing while the block is garbage or the menu is showing; otherwise renders the
        /// chosen model and, while collisionTime is positive, the health bar.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!amIGarbage && !menu.atMenu)
            {
                Model theModelAnimated;
                Matrix[] transformsAnimated;
                // The grey variants replace the colored model only when both flags are set;
                // otherwise State is looked up in the colored entity.
                if (GreyToggle && Grey)
                {
                    if (isLong)
                    {
                        theModelAnimated = greyLongEntity.getModelContainer(State).model;
                        transformsAnimated = greyLongEntity.getModelContainer(State).boneTransforms;
                    }
                    else
                    {
                        theModelAnimated = greyEntity.getModelContainer(State).model;
                        transformsAnimated = greyEntity.getModelContainer(State).boneTransforms;
                    }
                }
                else
                {
                    theModelAnimated = entity.getModelContainer(State).model;
                    transformsAnimated = entity.getModelContainer(State).boneTransforms;
                }




                // Swaps in the colored entity's newTransforms as the root only long enough to
                // compute absolute bone matrices, then restores the root so the Model keeps its
                // own. Placement always comes from the colored entity, even when a grey model is
                // drawn.
                Matrix rootBoneTransform = theModelAnimated.Root.Transform;
                theModelAnimated.Root.Transform = entity.getModelContainer(State).newTransforms;
                theModelAnimated.CopyAbsoluteBoneTransformsTo(transformsAnimated);
                theModelAnimated.Root.Transform = rootBoneTransform;

                foreach (ModelMesh mesh in theModelAnimated.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {

                        // The foreach casts every effect to BasicEffect, so a mesh with any other
                        // effect type throws here.
                        effect.World = transformsAnimated[mesh.ParentBone.Index];
                        //same as drawing a regular model
                        effect.View = Camera.ActiveCamera.View;
                        effect.Projection = Camera.ActiveCamera.Projection;


                        // Alpha is written only while faded, so an unfaded block keeps whatever
                        // alpha the effect already held.
                        if (faded) effect.Alpha = fadeLevel;

                    }
                    mesh.Draw();
                }
                if (collisionTime > 0)//boss health stuff
                {

                    // SaveState restores the device state after the sprite pass, so later 3D draws
                    // are not left with sprite-batch settings.
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend,
                                      SpriteSortMode.Immediate,
                                      SaveStateMode.SaveState);

                    // Maps the world position to window pixels; e.g. with xbounds 30 and a
                    // 640-wide window, X = 0 gives (0 + 30) / 60 * 640 = 320. Y is flipped because
                    // screen Y grows downward, so Y = 23 gives 0.
                    float _x = (entity.position.X + xbounds)/(xbounds * 2)*this.Game.Window.ClientBounds.Width;
                    float _y = this.Game.Window.ClientBounds.Height - ((entity.position.Y + ybounds) / (ybounds * 2) * this.Game.Window.ClientBounds.Height);

                    // Only window heights of 480, 720 and 1080 draw the bar; any other height
                    // skips it.
                    if (this.Game.Window.ClientBounds.Height == 480)
                    {
                        // The source rectangle crops the texture to 3 rows and to bh.Width / 8
                        // scaled by hp / maxHP; e.g. a 256-wide texture at 5 of 10 hp gives 32 *
                        // 0.5 = 16 pixels. Integer division drops any remainder of the eighth.
                        spriteBatch.Draw(bh, new Vector2(_x, _y), new Rectangle(0, 0, (int)((bh.Width / 8) * (hp / maxHP)), 3), Color.LightGray);
                    }
                    else if (this.Game.Window.ClientBounds.Height == 720)
                    {
                        // At a height of 720 the computed position is divided by 2 horizontally
                        // and by 1.5 vertically; at 1080 the divisors are 3 and 2.25.
                        spriteBatch.Draw(bh, new Vector2(_x/2, _y/1.5f), new Rectangle(0, 0, (int)((bh.Width / 8) * (hp / maxHP)), 3), Color.LightGray);
                    }
                   
                    else if (this.Game.Window.ClientBounds.Height == 1080)
                    {
                        spriteBatch.Draw(bh, new Vector2(_x /3, _y /2.25f), new Rectangle(0, 0, (int)((bh.Width / 8) * (hp / maxHP)), 3), Color.LightGray);
                    }
                    


                    spriteBatch.End();
                }
                // The count only runs down on frames that get this far, so time spent at the menu
                // or as garbage does not shorten how long the bar shows.
                if (collisionTime > 0) collisionTime--;
                base.Draw(gameTime);
            }
        }
    }

    /// <summary>
    /// Loads every model file in one directory whose name starts with a given prefix and an
    /// underscore, and files each one under the text that follows.
    /// </summary>
    class ModelLoader
    {
        private String directory;

        public ModelLoader(String d)
        {

            directory = d;
        }
        public Entity CreateEntity(String name, ContentManager _content)
        {
            
            // Directory.GetFiles returns paths that begin with directory exactly as given, and the
            // substring arithmetic below relies on that; directory must end with a separator, as
            // every caller here passes it.
            String[] modelRequestNames = Directory.GetFiles(directory, name + "_*");
            Entity newEntity = new Entity(name);

            foreach (String filename in modelRequestNames)
            {
                // Drops the last four characters, a dot and a three-letter extension, because
                // ContentManager loads assets by name without an extension.
                Model currentModel = _content.Load<Model>(filename.Substring(0, (filename.Length - 4)));

               
            
                

                // One matrix per bone, the size CopyAbsoluteBoneTransformsTo requires.
                Matrix[] transform = new Matrix[currentModel.Bones.Count];


                // The key is the text between the prefix's underscore and the extension. E.g.
                // directory "Content/Models/GreyBlock/" (25 chars), name "GreyBlock" (9) and file
                // "Content/Models/GreyBlock/GreyBlock_regular.xnb" (46) give start 35, length 46 -
                // 35 - 4 = 7, and key "regular".
                newEntity.addModelContainer(filename.Substring(directory.Length + name.Length + 1, (filename.Length - (directory.Length + name.Length + 1)) - 4), currentModel, transform);



            }


            return newEntity;
        }
        /// <summary>
        /// Later CreateEntity calls read from the new directory instead.
        /// </summary>
        public void ChangeDirectory(String d)
        {
            directory = d;
        }
    }
}
