// Stand-in for the XNA Game Studio 2.0 framework (not the real library): the content manager,
// loading the game's placeholder assets. Load<T>(name) reads name + ".xnb" relative to the working
// directory, once per name. The placeholders use this stand-in's own plain formats:
// - a texture asset is a PNG image (only its width and height are read);
// - a model asset is Wavefront OBJ text whose "v x y z" lines are the vertices of its one mesh,
//   under one root bone with the identity transform.
// A missing asset throws, as the real loader does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager : IDisposable
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider) { }

        public T Load<T>(string assetName)
        {
            if (loaded.TryGetValue(assetName, out object asset)) return (T)asset;
            string path = assetName.Replace('\\', '/') + ".xnb";
            if (typeof(T) == typeof(Texture2D)) asset = LoadTexture(path);
            else if (typeof(T) == typeof(Model)) asset = LoadModel(path);
            else throw new NotSupportedException("No loader for " + typeof(T).Name + ".");
            loaded[assetName] = asset;
            return (T)asset;
        }

        /// <summary>Reads the width and height from the PNG's header.</summary>
        static Texture2D LoadTexture(string path)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(path))
            {
                if (stream.Read(header, 0, header.Length) < header.Length || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                    throw new InvalidDataException(path + " is not a PNG image.");
            }
            return new Texture2D(BigEndian(header, 16), BigEndian(header, 20));
        }

        static int BigEndian(byte[] data, int offset) =>
            (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];

        static Model LoadModel(string path)
        {
            List<VertexPositionNormalTexture> vertices = new List<VertexPositionNormalTexture>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 4 || parts[0] != "v") continue;
                Vector3 position = new Vector3(Parse(parts[1]), Parse(parts[2]), Parse(parts[3]));
                vertices.Add(new VertexPositionNormalTexture(position, new Vector3(0, 0, 1), new Vector2()));
            }
            if (vertices.Count == 0) throw new InvalidDataException(path + " has no vertices.");
            return new Model(vertices.ToArray());
        }

        static float Parse(string number) => float.Parse(number, CultureInfo.InvariantCulture);

        public void Unload()
        {
            loaded.Clear();
        }

        public void Dispose()
        {
            Unload();
        }
    }
}
