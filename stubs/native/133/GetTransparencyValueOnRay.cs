// Stand-in for the solar analysis engine's native core: the ray transparency callback.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct GetTransparencyValueOnRay
    {
        public int ThreadIndex, CalculationPointIndex;
    }
}
