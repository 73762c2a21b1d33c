// Stand-in for the CAD host's data-model API: FreeFormSetOrientationOptions, how the bars of a free-form set are oriented.
namespace Autodesk.Revit.DB.Structure
{
    public enum FreeFormSetOrientationOptions
    {
        True = 0,
        PreserveNewFaceOrientation = 1,
    }
}
