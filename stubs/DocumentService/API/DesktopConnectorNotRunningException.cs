// Stand-in for the document-management service's client API: one of its errors.
namespace Autodesk.DesktopConnector.API
{
    public class DesktopConnectorNotRunningException : ApiException
    {
        public DesktopConnectorNotRunningException(string message) : base(message) { }
    }
}
