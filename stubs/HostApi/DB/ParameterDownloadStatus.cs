// Stand-in for the CAD host's data-model API: ParameterDownloadStatus, how a parameter download from the parameters service ended.
namespace Autodesk.Revit.DB
{
    public enum ParameterDownloadStatus
    {
        Succeeded,
        NetworkError,
        ServerError,
        Unauthenticated,
        AccessDenied,
        BadRequest,
        ParameterNotFound
    }
}
