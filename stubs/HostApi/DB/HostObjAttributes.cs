// Stand-in for the CAD host's data-model API: HostObjAttributes, the type of a host object (wall, floor, roof types).
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
    }
}
