// Stand-in for the CAD host's data-model API: FailureResolutionType.
namespace Autodesk.Revit.DB
{
    public enum FailureResolutionType
    {
        Invalid,
        Default,
        DeleteElements,
        FixElements,
        DetachElements
    }
}
