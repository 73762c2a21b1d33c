namespace Autodesk.Revit.CloudWorksharing.Clients.Gateway
{
    /// <summary>
    /// The gateway's product-identity utility, registered for the gateway clients; no caller here asks it for anything.
    /// </summary>
    public class UPIUtilitySCH
    {
    }
}
