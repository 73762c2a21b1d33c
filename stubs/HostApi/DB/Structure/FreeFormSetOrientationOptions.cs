// Stand-in for the CAD host's data-model API: FreeFormSetOrientationOptions, how the bars of a free-form set are oriented.
namespace Autodesk.Revit.DB.Structure
{
    public enum FreeFormSetOrientationOptions
    {
        True = 0,
        PreserveNewFaceOrientation = 1,
        UseRebarPlane = 2,
        UseVertical = 3,
        Horizontal = 4,
        KeepVertical = 5,
        ParallelToFace = 6,
        PerpendicularToFace = 7,
        RelativeToCoordinateSystem = 8,
    }
}
