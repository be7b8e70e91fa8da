/*
 * Loads the collision model and stores, on the entity, a box and a sphere that enclose the
 * geometry of its first model container, then places the entity at the origin. Draw renders the
 * model only while the entity reports a detected collision, using the container picked by the
 * state key and the active camera. Both bound helpers read raw vertex positions, move them by each
 * mesh's parent bone matrix and merge the per-mesh results.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Obmetra
{
  class CollisionView : Microsoft.Xna.Framework.DrawableGameComponent
  {

    ContentManager _content;

    #region State

    /// <summary>
    /// Key passed to getModelContainer in Draw to pick which container is rendered.
    /// </summary>
    private string State = "regular";
    
    #endregion

    #region Animation

    private int animationTime = 1;
    private bool reverse = false;
    
    #endregion

    #region Transform

    Matrix _forksTransform;

    #endregion

    public Entity entity;

    public CollisionView(Game game, ContentManager content)
      : base(game)
    {
      _content = content;

      ModelLoader modelLoader = new ModelLoader("Content/Models/Collision/");

      entity = modelLoader.CreateEntity("Collision", _content);

      // The loop stops after its first pass, so only the first container sets the bounds; an empty
      // array leaves collision and sphereCollision untouched.
      foreach (ModelContainer modelContainer in entity.modelContainerArray)
      {
        entity.collision = GetBoundingBox(ref modelContainer.boneTransforms, modelContainer.model);
        entity.sphereCollision = GetBoundingSphere(ref modelContainer.boneTransforms, modelContainer.model);
        break;
      }

      entity.set(0.0f, 0.0f, 0.0f);

    }

    protected override void LoadGraphicsContent(bool loadAllContent)
    {
      base.LoadGraphicsContent(loadAllContent);
    }

    public override void Update(GameTime gameTime)
    {

      base.Update(gameTime);
    }

    public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
    {
      RGBoundingBox res = new RGBoundingBox();
      for (int index = 0; index < model.Meshes.Count; index++)
      {

        ModelMesh mesh = model.Meshes[index];

        // The element count is the byte size divided by the per-vertex size, so the buffer is read
        // as if every vertex used the position-normal-texture layout.
        VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];

        mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(vertexData);

        // Transform the vertices
        Vector3[] transformed = new Vector3[vertexData.Length];
        for (int i = 0; i < transformed.Length; i++)
          transformed[i] = Vector3.Transform(vertexData[i].Position, BoneTransforms[mesh.ParentBone.Index]);

        // Add to the current bounding box
        RGBoundingBox merge = new RGBoundingBox().CreateFromPoints(transformed);
        // The first mesh replaces the default box rather than merging with it, so the result is
        // not stretched to cover that default; with no meshes the default box is returned.
        if (index == 0)
          res = merge;
        else
          res = new RGBoundingBox().CreateMerged(res, merge);
      }
      return res;
    }

    public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
    {
      BoundingSphere res = new BoundingSphere();
      for (int index = 0; index < model.Meshes.Count; index++)
      {

        ModelMesh mesh = model.Meshes[index];

        VertexPositionNormalTexture[] vertexData = new VertexPositionNormalTexture[mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];

        mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(vertexData);

        // Transform the vertices
        Vector3[] transformed = new Vector3[vertexData.Length];
        for (int i = 0; i < transformed.Length; i++)
          transformed[i] = Vector3.Transform(vertexData[i].Position, BoneTransforms[mesh.ParentBone.Index]);

        // Add to the current bounding sphere
        BoundingSphere merge = BoundingSphere.CreateFromPoints(transformed);
        // Merging with a default BoundingSphere would pull the origin into the result, hence the
        // same first-mesh rule; a model without meshes yields centre zero, radius zero.
        if (index == 0)
          res = merge;
        else
          res = BoundingSphere.CreateMerged(res, merge);
      }
      return res;
    }

    public override void Draw(GameTime gameTime)
    {

      if (entity.collisionDetected)
      {

        Model model = entity.getModelContainer(State).model;
        Matrix[] transforms = entity.getModelContainer(State).boneTransforms;

        // Root is swapped for the container's newTransforms so the absolute bone matrices written
        // into the container's array include it, then restored so the model's own root is
        // unchanged.
        Matrix rootTransform = model.Root.Transform;
        model.Root.Transform = entity.getModelContainer(State).newTransforms;

        model.CopyAbsoluteBoneTransformsTo(transforms);

        model.Root.Transform = rootTransform;

        foreach (ModelMesh mesh in model.Meshes)
        {
          foreach (BasicEffect effect in mesh.Effects)
          {

            // Each mesh is placed by its parent bone's absolute matrix from the array just filled.
            effect.World = transforms[mesh.ParentBone.Index];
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
