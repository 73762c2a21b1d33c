// Stand-in for the glTF toolkit library: KnownChannel, the material channels.
namespace SharpGLTF.Materials
{
    public enum KnownChannel
    {
        BaseColor,
        MetallicRoughness,
        Normal,
        Occlusion,
        Emissive
    }
}
