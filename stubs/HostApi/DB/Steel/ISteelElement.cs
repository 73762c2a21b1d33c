// Stand-in for the CAD host's data-model API: a steel object the host asks the steel model callback for.
namespace Autodesk.Revit.DB.Steel
{
    public interface ISteelElement
    {
    }
}
