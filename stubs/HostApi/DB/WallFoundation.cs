// Stand-in for the CAD host's data-model API: WallFoundation, a foundation hosted by a wall.
namespace Autodesk.Revit.DB
{
    public class WallFoundation : HostObject
    {
    }
}
