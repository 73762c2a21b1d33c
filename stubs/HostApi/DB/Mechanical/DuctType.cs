// Stand-in for the CAD host's data-model API: DuctType.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctType : MEPCurveType
    {
    }
}
