// Stand-in for the solar analysis engine's native core: the solar radiation calculator.
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct ESolarRadiation
    {
        public byte Reserved;
    }
}
