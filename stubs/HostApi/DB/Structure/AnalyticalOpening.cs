// Stand-in for the CAD host's data-model API: AnalyticalOpening, an opening in an analytical panel.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalOpening : Element
    {
    }
}
