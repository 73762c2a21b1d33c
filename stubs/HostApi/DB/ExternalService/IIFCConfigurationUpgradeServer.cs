// Stand-in for the CAD host's external services: IIFCConfigurationUpgradeServer, a server of the IFC configuration upgrade service.
namespace Autodesk.Revit.DB.ExternalService
{
    public interface IIFCConfigurationUpgradeServer : IExternalServer
    {
        /// <summary>Upgrades the document's saved IFC export configurations; false when it failed.</summary>
        bool PerformUpgrade(Document document, IFCConfigurationUpgradeData data);
    }
}
