// Stand-in for the CAD host's data-model API: HostComparisonMode, how tag-by-example tells that two hosts are alike.
namespace Autodesk.Revit.DB
{
    public enum HostComparisonMode
    {
        HostFamilyTypeMatching,
        HostFamilyMatching,
        HostCategoryMatching
    }
}
