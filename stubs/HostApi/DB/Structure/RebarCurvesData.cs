// Stand-in for the CAD host's data-model API: RebarCurvesData, what a rebar server hands back with a set's curves.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarCurvesData : APIObject
    {
        internal RebarConstraint NewPreferredConstraint { get; private set; }

        internal XYZ PointToDeterminePositionFromPath { get; private set; }

        public void SetNewPreferredConstraint(RebarConstraint constraint) => NewPreferredConstraint = constraint;

        public void SetPointToDeterminePositionFromPath(XYZ point) => PointToDeterminePositionFromPath = point;
    }
}
