using Autodesk.Revit.DB.ExternalData;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Where a cloud coordination model is placed: at the origin, or by shared coordinates (the
    /// project position).
    /// </summary>
    public enum ModelPositioning
    {
        Origin = CoordinationModelPositioning.Origin,
        Shared = CoordinationModelPositioning.ProjectPosition
    }
}
