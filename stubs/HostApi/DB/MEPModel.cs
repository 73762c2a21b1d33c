// Stand-in for the CAD host's data-model API: MEPModel, the MEP side of a family instance.
namespace Autodesk.Revit.DB
{
    public class MEPModel
    {
        public ConnectorManager ConnectorManager { get; } = new ConnectorManager();
    }
}
