// Stand-in for the visual-programming host's render packages: GLTFRenderPackageFactory.
namespace Dynamo.Visualization
{
    public class GLTFRenderPackageFactory
    {
        public GLTFRenderPackage CreateRenderPackage(byte[] geometry) => new GLTFRenderPackage(geometry);
    }
}
