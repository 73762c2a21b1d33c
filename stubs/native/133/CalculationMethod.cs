// Stand-in for the solar analysis engine's native core: the calculation method.
namespace Autodesk.Ecotect.EcotectAPI
{
    public enum CalculationMethod
    {
    }
}
