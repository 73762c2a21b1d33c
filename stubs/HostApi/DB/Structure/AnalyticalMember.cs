// Stand-in for the CAD host's data-model API: AnalyticalMember, a linear analytical element; here only its curve rule.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalMember : AnalyticalElement
    {
        /// <summary>The member's axis: its location curve.</summary>
        public Curve GetCurve() => (Location as LocationCurve)?.Curve;

        public void SetCurve(Curve curve) => Location = new LocationCurve(curve);

        public ElementId SectionTypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The section's rotation about the member's axis, in radians.</summary>
        public double CrossSectionRotation { get; set; }

        public static AnalyticalMember Create(Document document, Curve curve)
        {
            var member = new AnalyticalMember { Category = AnalyticalCategory(BuiltInCategory.OST_AnalyticalMember) };
            member.SetCurve(curve);
            return document.CreateElement(member);
        }

        /// <summary>A member's curve is a bound line or arc no shorter than the host's short-curve tolerance.</summary>
        public static bool IsValidCurve(Curve curve)
        {
            return curve != null && curve.IsBound && (curve is Line || curve is Arc) && curve.Length >= new ApplicationServices.Application().ShortCurveTolerance;
        }
    }
}
