// Stand-in for the document-management service's client API: one of its errors.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorForcedUpdateException : ApiException
    {
        public DesktopConnectorForcedUpdateException(string message) : base(message) { }
    }
}
