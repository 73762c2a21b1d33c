// Stand-in for the CAD host's data-model API: BoundaryConditions, a support condition on a host element.
namespace Autodesk.Revit.DB.Structure
{
    public class BoundaryConditions : Element
    {
        public ElementId HostElementId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Point, line or area condition, from where the condition sits.</summary>
        public BoundaryConditionsType GetBoundaryConditionsType() =>
            Location is LocationPoint ? BoundaryConditionsType.Point : Location is LocationCurve ? BoundaryConditionsType.Line : BoundaryConditionsType.Area;

        public XYZ Point => (Location as LocationPoint)?.Point;

        public Curve GetCurve() => (Location as LocationCurve)?.Curve;
    }
}
