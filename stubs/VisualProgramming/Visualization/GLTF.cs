// Stand-in for the visual-programming host's render packages: GLTF.
namespace Dynamo.Visualization
{
    public static class GLTF
    {
        public static byte[] RenderPackageToGLTF(GLTFRenderPackage package) => package.Model;
    }
}
