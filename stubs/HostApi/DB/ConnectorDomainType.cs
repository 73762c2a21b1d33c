// Stand-in for the CAD host's data-model API: ConnectorDomainType.
namespace Autodesk.Revit.DB
{
    public enum ConnectorDomainType
    {
        Undefined,
        Hvac,
        Electrical,
        Piping,
        CableTrayConduit,
        StructuralAnalytical,
        // the sizing calculator's domains (part 062)
        HvacDuct,
        PipeSegment
    }
}
