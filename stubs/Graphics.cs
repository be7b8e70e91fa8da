// Stand-in for the XNA Game Studio 2.0 framework (not the real library): the graphics device and
// its manager, sprites, models and effects. Nothing is rendered: draw calls are accepted and do
// nothing. Models hold the vertices that the content loader read, for the game's bounding boxes.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    using Microsoft.Xna.Framework.Graphics;

    public class GraphicsDeviceManager
    {
        readonly Game game;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            // The manager hooks itself to the game through an internal field and registers no
            // service. XNA's manager adds itself to Game.Services, so code that asks Services for
            // the graphics device service finds nothing here.
            game.graphicsDeviceManager = this;
            ApplyChanges();
        }

        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 600;
        public bool IsFullScreen { get; set; }
        public GraphicsDevice GraphicsDevice { get; private set; }

        public void ApplyChanges()
        {
            game.Window.ClientBounds = new Rectangle(0, 0, PreferredBackBufferWidth, PreferredBackBufferHeight);
            if (GraphicsDevice != null)
                GraphicsDevice.Viewport = new Viewport { Width = PreferredBackBufferWidth, Height = PreferredBackBufferHeight };
        }

        internal void CreateDevice()
        {
            GraphicsDevice = new GraphicsDevice();
            ApplyChanges();
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; } = new RenderState();

        /// <summary>
        /// The body is empty, so the back buffer is never filled with the colour as XNA's Clear
        /// would fill it.
        /// </summary>
        public void Clear(Color color) { }
    }

    public struct Viewport
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class RenderState
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
    }

    public enum Blend { SourceAlpha, InverseSourceAlpha }

    public enum SpriteBlendMode { AlphaBlend, Additive }

    public enum SpriteSortMode { Deferred, Immediate, BackToFront }

    public enum SaveStateMode { SaveState }

    public enum SpriteEffects { None }

    public class Texture2D
    {
        internal Texture2D(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color) { }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { }

        public void End() { }
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public VertexPositionNormalTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate)
        {
            Position = position;
            Normal = normal;
            TextureCoordinate = textureCoordinate;
        }

        public static int SizeInBytes => 32;
    }

    public class VertexBuffer
    {
        readonly VertexPositionNormalTexture[] vertices;

        internal VertexBuffer(VertexPositionNormalTexture[] vertices)
        {
            this.vertices = vertices;
        }

        public int SizeInBytes => vertices.Length * VertexPositionNormalTexture.SizeInBytes;

        public void GetData<T>(T[] data) where T : struct
        {
            if (!(data is VertexPositionNormalTexture[] target))
                throw new NotSupportedException("The buffer holds VertexPositionNormalTexture vertices.");
            Array.Copy(vertices, target, Math.Min(vertices.Length, target.Length));
        }
    }

    public class BasicEffect
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public float Alpha { get; set; } = 1f;
    }

    public class ModelBone
    {
        internal ModelBone(int index, ModelBone parent)
        {
            Index = index;
            Parent = parent;
        }

        public int Index { get; }
        public ModelBone Parent { get; }
        public Matrix Transform { get; set; } = Matrix.Identity;
    }

    public class ModelMesh
    {
        internal ModelMesh(ModelBone parentBone, VertexBuffer vertexBuffer)
        {
            ParentBone = parentBone;
            VertexBuffer = vertexBuffer;
        }

        public ModelBone ParentBone { get; }
        public VertexBuffer VertexBuffer { get; }
        public List<BasicEffect> Effects { get; } = new List<BasicEffect> { new BasicEffect() };

        public void Draw() { }
    }

    public class Model
    {
        internal Model(VertexPositionNormalTexture[] vertices)
        {
            Root = new ModelBone(0, null);
            Bones = new List<ModelBone> { Root };
            Meshes = new List<ModelMesh> { new ModelMesh(Root, new VertexBuffer(vertices)) };
        }

        public ModelBone Root { get; }
        public List<ModelBone> Bones { get; }
        public List<ModelMesh> Meshes { get; }

        /// <summary>Writes each bone's transform times those of its parents.</summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < Bones.Count; i++)
            {
                ModelBone bone = Bones[i];
                destinationBoneTransforms[i] = bone.Parent == null
                    ? bone.Transform
                    : bone.Transform * destinationBoneTransforms[bone.Parent.Index];
            }
        }
    }
}
