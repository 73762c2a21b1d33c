// Stand-in for the CAD host's data-model API: RebarShape, a named bar shape with its definition.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShape : ElementType
    {
        private readonly RebarShapeDefinition m_definition;

        public RebarShape(RebarShapeDefinition definition) => m_definition = definition;

        /// <summary>A shape of straight segments (the stand-in's way to fill a model).</summary>
        public RebarShape() : this(new RebarShapeDefinitionBySegments())
        {
        }

        public RebarShapeDefinition GetRebarShapeDefinition() => m_definition;

        public RebarStyle RebarStyle { get; set; }

        public StirrupTieAttachmentType StirrupTieAttachment { get; set; }

        private readonly BarTerminationsData m_terminations = new BarTerminationsData(null);

        public BarTerminationsData GetTerminationsData() => m_terminations;

        public bool HasOnlyPerpendicularSegments => throw ReinforcementUtils.NotModeled(nameof(HasOnlyPerpendicularSegments));

        public ElementId GetParamDefinedBySpiralHeightFormula() => throw ReinforcementUtils.NotModeled("Spiral formulas");

        public ElementId GetParamDefinedBySpiralPitchFormula() => throw ReinforcementUtils.NotModeled("Spiral formulas");

        public ElementId GetParamDefinedBySpiralDiameterFormula() => throw ReinforcementUtils.NotModeled("Spiral formulas");
    }
}
