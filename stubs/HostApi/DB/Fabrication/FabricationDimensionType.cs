// Stand-in for the CAD host's data-model API: FabricationDimensionType.
namespace Autodesk.Revit.DB.Fabrication
{
    public enum FabricationDimensionType
    {
        Other = 0,
        Width = 1,
        Depth = 2,
        Diameter = 3
    }
}
