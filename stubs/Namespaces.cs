// Stand-in for the XNA Game Studio 2.0 framework (not the real library). The game names these
// namespaces in its using lines but calls nothing in them; each holds one empty marker so that the
// lines resolve.
namespace Microsoft.Xna.Framework.Media
{
    static class MediaNamespace { }
}

namespace Microsoft.Xna.Framework.Net
{
    static class NetNamespace { }
}
