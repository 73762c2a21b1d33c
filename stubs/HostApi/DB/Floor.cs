// Stand-in for the CAD host's data-model API: Floor.
namespace Autodesk.Revit.DB
{
    public class Floor : HostObject
    {
    }
}
