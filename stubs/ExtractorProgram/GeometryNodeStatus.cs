// Stand-in for the model extractor program's libraries: GeometryNodeStatus, whether a derivative was made.
namespace Autodesk.ExtractorUtility
{
    public enum GeometryNodeStatus
    {
        PENDING,
        COMPLETE,
        INCOMPLETE
    }
}
