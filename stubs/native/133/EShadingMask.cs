// Stand-in for the solar analysis engine's native core: a shading mask.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct EShadingMask
    {
        public int Size;
    }
}
