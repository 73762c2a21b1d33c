// Stand-in for the CAD host's data-model API: WallType, the type of a wall.
namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
    }
}
