// Stand-in for the CAD host's data-model API: Family.
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
    }
}
