// Stand-in for the solar analysis engine's native core: the result accumulator kind.
namespace Autodesk.Ecotect.EcotectAPI
{
    public enum ResultAccumulator
    {
    }
}
