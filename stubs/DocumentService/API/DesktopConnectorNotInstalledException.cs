// Stand-in for the document-management service's client API: one of its errors.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorNotInstalledException : ApiException
    {
        public DesktopConnectorNotInstalledException(string message) : base(message) { }
        public System.Uri InstallLocation { get; set; } = new System.Uri("https://vendor.example/desktop-connector");
    }
}
