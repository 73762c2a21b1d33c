// Stand-in for the CAD host's data-model API: ViewPlan.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        public ViewPlan() => AddParameter(new Parameter("Phase", ElementId.InvalidElementId, BuiltInParameter.VIEW_PHASE));
    }
}
