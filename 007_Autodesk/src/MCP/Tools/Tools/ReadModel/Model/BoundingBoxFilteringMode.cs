/*
 * Chooses whether a bounding-box query keeps elements fully inside the box or all elements that
 * intersect it.
 */
namespace Autodesk.MCP.Tools.Tools.ReadModel.Model;

public enum BoundingBoxFilteringMode
{
    ElementsInside = 0,

    ElementsIntersecting = 1,
}
