// Stand-in for the document-management service's client API: answer to a lock or unlock request.
namespace Autodesk.DesktopConnector.API
{
    public class LockFileResult
    {
        public LockResult Result { get; set; }
    }
}
