// Stand-in for the CAD host's data-model API: StructuralElementDefinitionData, an element's structural section definition.
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    public class StructuralElementDefinitionData
    {
        /// <summary>The curve through the section's centroids along the element.</summary>
        public Curve CenterCurve { get; set; }

        /// <summary>How far the element is cut back at its start and end (feet; negative lengthens it).</summary>
        public double StartShortening { get; set; }

        public double EndShortening { get; set; }

        /// <summary>The element's curve (the centre curve).</summary>
        public Curve Curve => CenterCurve;

        /// <summary>The section's up direction.</summary>
        public XYZ Normal { get; set; } = XYZ.BasisZ;
    }
}
