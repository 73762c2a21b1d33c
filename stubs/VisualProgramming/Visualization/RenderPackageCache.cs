// Stand-in for the visual-programming host's render packages: RenderPackageCache.
using System.Collections.Generic;

namespace Dynamo.Visualization
{
    public class RenderPackageCache
    {
        public List<GLTFRenderPackage> Packages { get; } = new List<GLTFRenderPackage>();
    }
}
