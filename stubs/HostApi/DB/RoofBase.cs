// Stand-in for the CAD host's data-model API: RoofBase, the base of roof elements.
namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
    }
}
