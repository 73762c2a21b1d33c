// Stand-in for the CAD host's data-model API: ProductType, which edition of the host runs.
namespace Autodesk.Revit.ApplicationServices
{
    public enum ProductType
    {
        Unknown,
        Revit,
        MEP,
        Architecture,
        Structure,
        LT,
        AEC,
        Docs,
        DiscoveryLT,
        Autodesk360Exported,
        FamilyFramework
    }
}
