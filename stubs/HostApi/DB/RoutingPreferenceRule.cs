// Stand-in for the CAD host's data-model API: RoutingPreferenceRule, one part of a routing preference list with its size range.
namespace Autodesk.Revit.DB
{
    public class RoutingPreferenceRule
    {
        public RoutingPreferenceRule(ElementId mepPartId, string description) { MEPPartId = mepPartId; Description = description; }
        public ElementId MEPPartId { get; }
        public string Description { get; }
        public double MinimumSize { get; set; }
        public double MaximumSize { get; set; } = double.MaxValue;
    }
}
