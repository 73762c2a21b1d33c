// Stand-in for the document-management service's client API: result of a lock request.
namespace Autodesk.DesktopConnector.API
{
    public enum LockResult
    {
        None,
        Success,
        LockedByOther,
        Failure
    }
}
