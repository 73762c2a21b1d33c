// Stand-in for the glTF toolkit library: KnownProperty, the parameters of a material channel.
namespace SharpGLTF.Materials
{
    public enum KnownProperty
    {
        RGBA,
        RGB,
        MetallicFactor,
        RoughnessFactor
    }
}
