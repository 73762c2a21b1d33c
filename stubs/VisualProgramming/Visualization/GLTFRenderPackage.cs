// Stand-in for the visual-programming host's render packages: GLTFRenderPackage.
namespace Dynamo.Visualization
{
    public class GLTFRenderPackage
    {
        public GLTFRenderPackage(byte[] model)
        {
            Model = model;
        }

        /// <summary>The package as a binary glTF model.</summary>
        public byte[] Model { get; }
    }
}
