// Stand-in for the CAD host's data-model API: WireType.
namespace Autodesk.Revit.DB.Electrical
{
    public class WireType : MEPCurveType
    {
    }
}
