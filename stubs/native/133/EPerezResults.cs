// Stand-in for the solar analysis engine's native core: the Perez sky model results (its first member is the isotropic diffuse value).
namespace Autodesk.Ecotect.EcotectAPI
{
    public struct EPerezResults
    {
        public double IsotropicDiffuse;
    }
}
