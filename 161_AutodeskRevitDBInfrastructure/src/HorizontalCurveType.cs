using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// Type of horizontal curve.
    /// </summary>
    public enum HorizontalCurveType
    {
        /// <summary>
        /// Zero is the default, so an unset value reads as Unknown.
        /// </summary>
        Unknown = 0,
        Line = 1,
        Arc = 2,
        Spiral = 3
    }
}
