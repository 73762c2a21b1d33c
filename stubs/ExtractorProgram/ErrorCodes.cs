// Stand-in for the model extractor program's libraries: ErrorCodes, the error codes an extraction reports.
namespace Autodesk.ExtractorUtility
{
    public enum ErrorCodes
    {
        INTERNAL,
        TIMEOUT,
        UNSUPPORTED
    }
}
