// Stand-in for the CAD host's data-model API: ViewPlan.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {
        public ViewPlan() => AddParameter(new Parameter("Phase", ElementId.InvalidElementId, BuiltInParameter.VIEW_PHASE));

        /// <summary>Makes a plan of the level with the plan view type; needs an open transaction.</summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.FloorPlan)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The id is not a plan view type.", "viewFamilyTypeId");
            if (!(document.GetElement(levelId) is Level level))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The id is not a level.", "levelId");
            var plan = new ViewPlan { ViewType = ViewType.FloorPlan, TypeId = viewFamilyTypeId, GenLevel = level };
            document.CreateElement(plan);
            plan.Name = level.Name;
            return plan;
        }

        /// <summary>The level the plan shows.</summary>
        public Level GenLevel { get; private set; }

        private readonly PlanViewRange m_viewRange = new PlanViewRange();

        public PlanViewRange GetViewRange() => m_viewRange;
    }
}
