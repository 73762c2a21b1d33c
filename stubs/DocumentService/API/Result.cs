// Stand-in for the document-management service's client API: result of a path look-up.
namespace Autodesk.DesktopConnector.API
{
    public enum Result
    {
        Success,
        FileNotFound,
        NoLongerExists,
        Failure,
        SUCCEEDED,
        ERROR_NOT_FOUND,
        ERROR_NO_DRIVE_FOUND,
        ERROR_NOT_LOGGED_IN
    }
}
