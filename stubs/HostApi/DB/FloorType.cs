// Stand-in for the CAD host's data-model API: FloorType, the type of a floor.
namespace Autodesk.Revit.DB
{
    public class FloorType : HostObjAttributes
    {
    }
}
