// Stand-in for the CAD host's data-model API: FabricationPartSizeMap.
namespace Autodesk.Revit.DB.Fabrication
{
    public class FabricationPartSizeMap : APIObject
    {
    }
}
