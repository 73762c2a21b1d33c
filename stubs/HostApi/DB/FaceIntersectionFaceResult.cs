// Stand-in for the CAD host's data-model API: FaceIntersectionFaceResult, whether two faces meet.
namespace Autodesk.Revit.DB
{
    public enum FaceIntersectionFaceResult
    {
        NonIntersecting,
        Intersecting,
        Failure
    }
}
