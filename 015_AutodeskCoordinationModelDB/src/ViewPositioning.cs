using Autodesk.Revit.DB.ExternalData;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// The values ViewData.Positioning takes for the link positions.
    /// </summary>
    public static class ViewPositioning
    {
        public const int Origin = (int)CoordinationModelPositioning.Origin;
        public const int ProjectPosition = (int)CoordinationModelPositioning.ProjectPosition;
    }
}
