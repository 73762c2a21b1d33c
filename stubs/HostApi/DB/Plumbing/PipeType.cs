// Stand-in for the CAD host's data-model API: PipeType.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeType : MEPCurveType
    {
    }
}
