// Stand-in for the CAD host's data-model API: ViewSection.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        public ViewSection() => AddParameter(new Parameter("Phase", ElementId.InvalidElementId, BuiltInParameter.VIEW_PHASE));
    }
}
