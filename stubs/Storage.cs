// Stand-in for the XNA Game Studio 2.0 framework (not the real library): one storage device, always
// connected, whose containers are folders under a root: OBMETRA_SAVE_ROOT when that environment
// variable is set, otherwise ~/.obmetra/saves.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal StorageDevice() { }

        public bool IsConnected => true;

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetEnvironmentVariable("OBMETRA_SAVE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".obmetra", "saves");
            string path = Path.Combine(root, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public void Dispose() { }
    }
}
