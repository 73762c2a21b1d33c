/*
 * Add-in contract: GetDBServerId returns a server Guid, and ShowSettings shows duct settings,
 * returning a bool.
 */
using System;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI.Mechanical
{
    public interface IDuctFittingAndAccessoryPressureDropUIServer : IExternalServer
    {
        Guid GetDBServerId();

        bool ShowSettings(DuctFittingAndAccessoryPressureDropUIData data);
    }
}
