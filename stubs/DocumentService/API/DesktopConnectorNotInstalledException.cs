// Stand-in for the document-management service's client API: one of its errors.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorNotInstalledException : ApiException
    {
        public DesktopConnectorNotInstalledException(string message) : base(message) { }
    }
}
