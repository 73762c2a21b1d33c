// Stand-in for the visual-programming host's render packages: RenderPackageRunner.
using Dynamo.Graph.Nodes;
using Dynamo.Models;

namespace Dynamo.Visualization
{
    /// <summary>Asks the factory for one package per geometry value of a node; plain numbers and text have none.</summary>
    public class RenderPackageRunner
    {
        private readonly GLTFRenderPackageFactory _factory;

        public RenderPackageRunner(DynamoModel model, GLTFRenderPackageFactory factory)
        {
            _factory = factory;
        }

        public RenderPackageCache RequestVisualUpdate(NodeModel node, bool forceUpdate)
        {
            var cache = new RenderPackageCache();
            if (node.CachedValue?.Data is byte[] geometry)
                cache.Packages.Add(_factory.CreateRenderPackage(geometry));
            return cache;
        }
    }
}
