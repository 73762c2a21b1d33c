// Stand-in for the solar analysis engine's native core: a calculation point.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct ECalculationPoint
    {
        public int FaceKey;
    }
}
