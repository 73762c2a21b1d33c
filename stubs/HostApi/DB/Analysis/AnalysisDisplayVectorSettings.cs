// Stand-in for the CAD host's data-model API: AnalysisDisplayVectorSettings, settings of an analysis display style (a plain value object).
namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// Every property here has a public setter, unlike the host's EnergyAnalysisOpening, whose
    /// values are read-only and come from the generated energy model.
    /// </summary>
    public class AnalysisDisplayVectorSettings
    {
        public AnalysisDisplayVectorSettings() { }

        public AnalysisDisplayVectorSettings(AnalysisDisplayVectorSettings other)
        {
            VectorOrientation = other.VectorOrientation;
            VectorTextType = other.VectorTextType;
            VectorPosition = other.VectorPosition;
            Rounding = other.Rounding;
            ArrowheadScale = other.ArrowheadScale;
            ArrowLineWeight = other.ArrowLineWeight;
        }

        /// <summary>
        /// Fixed at true in this stub, whereas the host's IsValidObject turns false once the object
        /// is disposed or no longer valid.
        /// </summary>
        public bool IsValidObject => true;

        public AnalysisDisplayStyleVectorOrientation VectorOrientation { get; set; }
        public AnalysisDisplayStyleVectorTextType VectorTextType { get; set; }
        public AnalysisDisplayStyleVectorPosition VectorPosition { get; set; }
        public double Rounding { get; set; }
        public AnalysisDisplayStyleVectorArrowheadScale ArrowheadScale { get; set; }
        public int ArrowLineWeight { get; set; }
    }
}
