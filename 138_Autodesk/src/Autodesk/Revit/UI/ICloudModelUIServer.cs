using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The UI server of the entitlement service: the dialogs shown when a cloud model can't be
    /// opened for lack of entitlement and before cloud worksharing is turned on.
    /// </summary>
    public interface ICloudModelUIServer : IExternalServer
    {
        void ShowNoWorksharedCloudModelEntitlementWindow();

        bool EnsureToEnableCloudWorksharing();
    }
}
