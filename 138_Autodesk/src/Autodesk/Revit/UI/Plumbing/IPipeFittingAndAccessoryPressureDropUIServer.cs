/*
 * Add-in contract: GetDBServerId returns a server Guid, and ShowSettings shows pipe settings,
 * returning a bool.
 */
using System;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI.Plumbing
{
    public interface IPipeFittingAndAccessoryPressureDropUIServer : IExternalServer
    {
        Guid GetDBServerId();

        bool ShowSettings(PipeFittingAndAccessoryPressureDropUIData data);
    }
}
