// Stand-in for the CAD host's data-model API: BarTerminationsData, the hooks, cranks and end treatments of a bar's two ends.
namespace Autodesk.Revit.DB.Structure
{
    public class BarTerminationsData : APIObject
    {
        /// <summary>
        /// This stub ignores the document and accepts null, whereas the host's API throws
        /// ArgumentNullException for a null document.
        /// </summary>
        public BarTerminationsData(Document document)
        {
        }

        public ElementId HookTypeIdAtStart { get; set; } = ElementId.InvalidElementId;
        public ElementId HookTypeIdAtEnd { get; set; } = ElementId.InvalidElementId;
        public ElementId EndTreatmentTypeIdAtStart { get; set; } = ElementId.InvalidElementId;
        public ElementId EndTreatmentTypeIdAtEnd { get; set; } = ElementId.InvalidElementId;
        public ElementId CrankTypeIdAtStart { get; set; } = ElementId.InvalidElementId;
        public ElementId CrankTypeIdAtEnd { get; set; } = ElementId.InvalidElementId;
        public RebarTerminationOrientation TerminationOrientationAtStart { get; set; }
        public RebarTerminationOrientation TerminationOrientationAtEnd { get; set; }
        public double TerminationRotationAngleAtStart { get; set; }
        public double TerminationRotationAngleAtEnd { get; set; }
    }
}
