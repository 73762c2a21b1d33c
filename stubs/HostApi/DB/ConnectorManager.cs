// Stand-in for the CAD host's data-model API: ConnectorManager, the connectors of an MEP element.
namespace Autodesk.Revit.DB
{
    public class ConnectorManager
    {
        public ConnectorSet Connectors { get; } = new ConnectorSet();
    }
}
