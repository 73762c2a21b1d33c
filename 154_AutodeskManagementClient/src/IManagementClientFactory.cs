using Autodesk.Http.DevPortal;

namespace Autodesk.Management.Client
{
    /// <summary>
    /// Marker interface so the management client factory can be resolved on its own.
    /// </summary>
    public interface IManagementClientFactory : IOAuth2ClientFactoryPattern<IManagementClient>
    {
    }
}
