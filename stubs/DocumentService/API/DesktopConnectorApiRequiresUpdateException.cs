// Stand-in for the document-management service's client API: one of its errors.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorApiRequiresUpdateException : ApiException
    {
        public DesktopConnectorApiRequiresUpdateException(string message) : base(message) { }
    }
}
