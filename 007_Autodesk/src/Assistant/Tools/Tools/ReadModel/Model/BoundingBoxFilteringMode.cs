namespace Autodesk.Assistant.Tools.Tools.ReadModel.Model
{
    /// <summary>
    /// Filter by bounding box mode
    /// </summary>
    public enum BoundingBoxFilteringMode
    {
        /// <summary>
        /// Stricter mode: a partly overlapping element is excluded.
        /// </summary>
        ElementsInside,     // elements must be completely inside the box
        ElementsIntersecting,  // elements can intersect with the box
    }
}
