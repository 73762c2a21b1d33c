// Stand-in for the solar analysis engine's native core: the Perez sky model input (its first member is the direct normal solar value).
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct EPerezInput
    {
        public double DirectNormalSolar;
    }
}
