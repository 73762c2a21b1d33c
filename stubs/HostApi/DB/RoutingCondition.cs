// Stand-in for the CAD host's data-model API: RoutingCondition, the size a routing preference is asked about.
namespace Autodesk.Revit.DB
{
    public class RoutingCondition
    {
        public RoutingCondition(double nominalDiameter) { NominalDiameter = nominalDiameter; }
        public double NominalDiameter { get; }
    }
}
