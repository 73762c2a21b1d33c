// Stand-in for the CAD host's data-model API: HostObject, a system element that hosts others (floors, walls, roofs).
namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
    }
}
