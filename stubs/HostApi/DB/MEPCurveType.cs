// Stand-in for the CAD host's data-model API: MEPCurveType, the type of a duct, pipe, conduit or wire.
namespace Autodesk.Revit.DB
{
    public class MEPCurveType : ElementType
    {
        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;
        public double Roughness { get; set; }
        public RoutingPreferenceManager RoutingPreferenceManager { get; set; }
    }
}
