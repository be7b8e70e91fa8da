/*
 * A drawable game component that loads a model entity, takes its collision box and sphere from the
 * first model container's mesh vertices, then enlarges the entity a little on every update until
 * its scale passes 10 and it flags itself as garbage. Draw renders the model container named by
 * State, using the active camera's view and projection. Both Update and Draw depend on the entity
 * the constructor creates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Obmetra{
public class Beffect : DrawableGameComponent{
	private ContentManager _content;
	public Entity entity;
	
	public float xbounds = 30f, ybounds = 23f, xMove, yMove;
	/// <summary>
	/// amIGarbage turns true once scale exceeds 10; after that Update stops scaling and Draw
	/// renders nothing.
	/// </summary>
	public bool amIGarbage = false, move = false;
	public float speed = 0.7f;
	public float rotation = 0f;
	public int moveCount = 0;
	public float hp = 10, maxHP = 10;
	public string State = "regular";
	public SpriteBatch spriteBatch;
	public Texture2D bh;
	public bool isLong = false;
	public int animationTime = 40;
	public float scale = 1f;	private bool reverse = false;
	public string color;
	public int collisionTime = 90;
	private float x, y, z;
	public GraphicsDeviceManager graphics;
	private Matrix _forksTransform;

	public Beffect(Game game, ContentManager content, float x_, float y_, float z_, string colorBlock) : base(game){
		this._content = content;
		x = x_;
		y = y_;
		z = z_;		
		ModelLoader modelLoader = new ModelLoader("Content/Models/Beffect/");
		entity = modelLoader.CreateEntity("Beffect", _content);
		// Only the first container's geometry sets the collision shapes, because the loop breaks
		// after one pass; with an empty array they are never set.
		foreach (ModelContainer modelContainer in entity.modelContainerArray) {
			entity.collision = GetBoundingBox(ref modelContainer.boneTransforms, modelContainer.model);
			entity.sphereCollision = GetBoundingSphere(ref modelContainer.boneTransforms, modelContainer.model);
			break;
		}
		// The colorBlock name becomes State, which Draw uses to choose the model container.
		State = colorBlock;
		entity.set(0f,0f,0f);

	}
	protected override void LoadGraphicsContent(bool loadAllContent){
		base.LoadGraphicsContent(loadAllContent);
	}
	public override void Update(GameTime gameTime){
		if(!amIGarbage){
			// Scale is applied before it is raised, so growth starts from 1. At 0.0003 per update
			// it passes 10 after roughly 30,000 updates.
			entity.scale(scale);
			scale += 0.0003f;
			if(scale>10f)
				amIGarbage = true;
		}

		base.Update(gameTime);
	}
	/// <summary>
	/// Reads each mesh's vertex buffer as VertexPositionNormalTexture data, moves the vertices into
	/// their parent bone's space, then merges the per-mesh boxes into one.
	/// </summary>
	public RGBoundingBox GetBoundingBox(ref Matrix[] BoneTransforms, Model model)
    {
        RGBoundingBox B = new RGBoundingBox();

        //For each mesh of the model
        for (int i = 0; i < model.Meshes.Count; i++)
        {

            ModelMesh mesh = model.Meshes[i];

            // The vertex count is buffer bytes divided by vertex size, e.g. 3200 bytes / 32 bytes
            // = 100 vertices.
            VertexPositionNormalTexture[] meshVertices =
                new VertexPositionNormalTexture[
                    mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];


            mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(meshVertices);

            //Transform the vertices
            Vector3[] transformedVertices = new Vector3[meshVertices.Length];
            for (int j = 0; j < meshVertices.Length; j++)
                transformedVertices[j] =
                    Vector3.Transform(meshVertices[j].Position, BoneTransforms[mesh.ParentBone.Index]);


           RGBoundingBox partBox = new RGBoundingBox().CreateFromPoints(transformedVertices);
            if (i == 0)
                B = partBox;
            else
                B = new RGBoundingBox().CreateMerged(B, partBox);
		}
		return B;
	}
	/// <summary>
	/// Works like GetBoundingBox, but builds and merges spheres instead.
	/// </summary>
	public BoundingSphere GetBoundingSphere(ref Matrix[] BoneTransforms, Model model)
    {
        BoundingSphere B = new BoundingSphere();

        //For each mesh of the model
        for (int i = 0; i < model.Meshes.Count; i++)
        {

            ModelMesh mesh = model.Meshes[i];

            VertexPositionNormalTexture[] meshVertices =
                new VertexPositionNormalTexture[
                    mesh.VertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes];


            mesh.VertexBuffer.GetData<VertexPositionNormalTexture>(meshVertices);

            //Transform the vertices
            Vector3[] transformedVertices = new Vector3[meshVertices.Length];
            for (int j = 0; j < meshVertices.Length; j++)
                transformedVertices[j] =
                    Vector3.Transform(meshVertices[j].Position, BoneTransforms[mesh.ParentBone.Index]);


           BoundingSphere partSphere = BoundingSphere.CreateFromPoints(transformedVertices);
            // The first mesh seeds the result, so the default zero-radius sphere at the origin is
            // never merged in.
            if (i == 0)
                B = partSphere;
            else
                B = BoundingSphere.CreateMerged(B, partSphere);
		}
		return B;
	}

	public override void Draw(GameTime gameTime){
		if(!amIGarbage){
			Model model = entity.getModelContainer(State).model;
			Matrix[] transforms = entity.getModelContainer(State).boneTransforms;
			// The root transform is swapped for newTransforms only while absolute bone transforms
			// are computed, so they include the entity's placement. Restoring it afterwards leaves
			// the model's own root unchanged.
			Matrix saveTransform = model.Root.Transform;
			model.Root.Transform = entity.getModelContainer(State).newTransforms;
			model.CopyAbsoluteBoneTransformsTo(transforms);
			model.Root.Transform = saveTransform;
			
	        foreach (ModelMesh mesh in model.Meshes){
				foreach (BasicEffect effect in mesh.Effects)	{
					// Each mesh is placed by its parent bone's absolute transform.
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
