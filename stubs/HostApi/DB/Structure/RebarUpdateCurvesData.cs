// Stand-in for the CAD host's data-model API: RebarUpdateCurvesData, what the host hands a rebar server to update a set's curves.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarUpdateCurvesData : APIObject
    {
        internal RebarTerminationOrientation[] TerminationOrientations { get; } = new RebarTerminationOrientation[2];

        public bool AreOrientationOptionsChanged { get; internal set; }

        public void SetTerminationOrientation(int barEnd, RebarTerminationOrientation orientation) => TerminationOrientations[barEnd] = orientation;
    }
}
