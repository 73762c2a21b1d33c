// Stand-in for the CAD host's external services: IFCConfigurationUpgradeData, what the upgrade service passes its server (nothing beyond the document here).
namespace Autodesk.Revit.DB.ExternalService
{
    public class IFCConfigurationUpgradeData
    {
    }
}
