// Stand-in for the CAD host's data-model API: AnalyticalPanel, a planar analytical element (slab or wall).
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalPanel : AnalyticalElement
    {
    }
}
