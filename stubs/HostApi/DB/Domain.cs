// Stand-in for the CAD host's data-model API: Domain, the MEP domain of a connector.
namespace Autodesk.Revit.DB
{
    public enum Domain
    {
        DomainUndefined,
        DomainHvac,
        DomainElectrical,
        DomainPiping,
        DomainCableTrayConduit
    }
}
