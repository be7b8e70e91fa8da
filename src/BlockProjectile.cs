/*
 * Loads a colored projectile model into a drawable game component and takes its collision box and
 * sphere from the first model container. Each update moves it by a fixed step while it stays
 * inside a rectangle and flags it once it leaves. Drawing renders the "regular" model container
 * with bone transforms that include the entity's placement.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Obmetra {
  public class BlockProjectile : DrawableGameComponent {
    #region Members

    private ContentManager _content;
    public Entity entity;

    /// <summary>
    /// Half-extents of the rectangle, centred on the origin, in which the projectile keeps moving.
    /// The test is strict, so X = 30 already counts as outside.
    /// </summary>
    public float xbounds = 30f;
    public float ybounds = 23f;

    /// <summary>
    /// Once set, Draw renders nothing and Update never clears it. Movement also stops, so the
    /// entity stays out of bounds.
    /// </summary>
    public bool amIGarbage = false;
    public bool move = false;

    public float speed = 0.3f;

    public int moveCount = 0;
    /// <summary>
    /// The step added to position on every in-bounds update, with no scaling by elapsed time. Both
    /// start at 0, so the projectile stays still until a caller sets them.
    /// </summary>
    public float xMove;
    public float yMove;

    private float x;
    private float y;
    private float z;

    private Matrix _forksTransform;
    /// <summary>
    /// The key Draw uses to pick a model container; nothing in this class changes it.
    /// </summary>
    private string State = "regular";
    public int animationTime = 1;
    private bool reverse = false;

    #endregion

    #region Initialization

    public BlockProjectile(Game game, ContentManager content, float x_, float y_, float z_,string color)
      : base(game) {
      _content = content;
      x = x_;
      y = y_;
      z = z_;

      ModelLoader modLoader = new ModelLoader("Content/Models/" + color + "Projectile/");

      entity = modLoader.CreateEntity(color + "Projectile", _content);

      // The break means only the first container's model supplies the box and the sphere.
      foreach (ModelContainer modCont in entity.modelContainerArray) {
        entity.collision = GetBoundingBox(ref modCont.boneTransforms, modCont.model);
        entity.sphereCollision = GetBoundingSphere(ref modCont.boneTransforms, modCont.model);
        break;
      }

      entity.set(x, y, z);
    }
    #region Changing Dimensions
    public BlockProjectile(Game game, ContentManager content, float x_, float y_, float z_, string color,bool isLong)
     : base(game) {
      _content = content;
      x = x_;
      y = y_;
      z = z_;

      ModelLoader modLoader;

      if (isLong) {
        // The long variant reads a different folder but requests the same entity name as the short
        // one.
        modLoader = new ModelLoader("Content/Models/" + color + "ProjectileLong/");
        entity = modLoader.CreateEntity(color + "Projectile", _content);
      } else {
        modLoader = new ModelLoader("Content/Models/" + color + "Projectile/");
        entity = modLoader.CreateEntity(color + "Projectile", _content);
      }

      

      foreach (ModelContainer modCont in entity.modelContainerArray) {
        entity.collision = GetBoundingBox(ref modCont.boneTransforms, modCont.model);
        entity.sphereCollision = GetBoundingSphere(ref modCont.boneTransforms, modCont.model);
        break;
      }

      entity.set(x, y, z);
    }

    #endregion

    protected override void LoadGraphicsContent(bool loadAllContent) {


      base.LoadGraphicsContent(loadAllContent);
    }

    #endregion

    #region Update and Draw

    public override void Update(GameTime gameTime) {
      // While the Guide overlay is shown, there is no movement, no bounds check and no moveCount
      // increment.
      if (!Guide.IsVisible) {
        if (entity.position.X > -xbounds && entity.position.X < xbounds && entity.position.Y > -ybounds && entity.position.Y < ybounds) {
          moveCount++;
          entity.move(xMove, yMove, 0);
        } else amIGarbage = true;

      }

      base.Update(gameTime);
    }

    public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model) {
      RGBoundingBox bb = new RGBoundingBox();

      for (int index = 0; index < model.Meshes.Count; index++) {
        RGBoundingBox box;

        ModelMesh mesh = model.Meshes[index];

        // The vertex count is the buffer size divided by the vertex stride. For example, a
        // 3200-byte buffer of 32-byte vertices gives 100 entries.
        VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
        mesh.VertexBuffer.GetData(vertexData);

        Vector3[] vertexPositions = new Vector3[vertexData.Length];

        for (int i = 0; i < vertexPositions.Length; ++i) {
          // Positions are moved into model space by their mesh's parent bone, so meshes with
          // offset bones line up before merging.
          vertexPositions[i] = Vector3.Transform(vertexData[i].Position, BoneTransforms[mesh.ParentBone.Index]);
        }

        box = new RGBoundingBox().CreateFromPoints(vertexPositions);

        // The first mesh seeds the result and later meshes are merged into it. A model with no
        // meshes returns a default-constructed box.
        if (index == 0)
          bb = box;
        else
          bb = new RGBoundingBox().CreateMerged(bb, box);
      }

      return bb;
    }

    public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model) {
      BoundingSphere bs = new BoundingSphere();

      for (int index = 0; index < model.Meshes.Count; index++) {
        BoundingSphere sphere;

        ModelMesh mesh = model.Meshes[index];

        VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];
        mesh.VertexBuffer.GetData(vertexData);

        Vector3[] vertexPositions = new Vector3[vertexData.Length];

        for (int i = 0; i < vertexPositions.Length; ++i) {
          vertexPositions[i] = Vector3.Transform(vertexData[i].Position, BoneTransforms[mesh.ParentBone.Index]);
        }

        sphere = BoundingSphere.CreateFromPoints(vertexPositions);

        // The same seed-then-merge pattern as the box, using the framework's sphere merge.
        if (index == 0)
          bs = sphere;
        else
          bs = BoundingSphere.CreateMerged(bs, sphere);
      }

      return bs;
    }

    public override void Draw(GameTime gameTime) {
      if (!amIGarbage) {
        Model model = entity.getModelContainer(State).model;
        Matrix[] boneTransforms = entity.getModelContainer(State).boneTransforms;

        // The root transform is swapped to newTransforms only while absolute bone transforms are
        // copied, so they include the entity's placement. It is then restored so the shared
        // model's root stays unchanged.
        Matrix savedRootTransform = model.Root.Transform;

        model.Root.Transform = entity.getModelContainer(State).newTransforms;
        model.CopyAbsoluteBoneTransformsTo(boneTransforms);

        model.Root.Transform = savedRootTransform;

        foreach (ModelMesh mesh in model.Meshes) {
          foreach (BasicEffect eff in mesh.Effects) {
            // Each mesh's world matrix comes from its parent bone, and the view and projection
            // come from the active camera.
            eff.World = boneTransforms[mesh.ParentBone.Index];
            eff.View = Camera.ActiveCamera.View;
            eff.Projection = Camera.ActiveCamera.Projection;
          }
          mesh.Draw();
        }

        base.Draw(gameTime);
      }
    }


    #endregion
  }
}
