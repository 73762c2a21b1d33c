// Stand-in for the CAD host's data-model API: ConduitType.
namespace Autodesk.Revit.DB.Electrical
{
    public class ConduitType : MEPCurveType
    {
    }
}
