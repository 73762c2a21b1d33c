// Stand-in for the document-management service's client API: one of its errors.
namespace Autodesk.DesktopConnector.API
{
    public class ApiExpectedException : ApiException
    {
        public ApiExpectedException(string message) : base(message) { }
    }
}
