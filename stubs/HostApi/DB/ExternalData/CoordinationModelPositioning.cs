// Stand-in for the CAD host's data-model API: CoordinationModelPositioning, where a coordination model is placed.
namespace Autodesk.Revit.DB.ExternalData
{
    public enum CoordinationModelPositioning
    {
        Unknown,
        Origin,
        ProjectLocation,
        ProjectPosition
    }
}
