/*
 * Immutable record of a picked point: the element's unique id, which must not be null or
 * whitespace, and the point's global X, Y and Z, stored without validation.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public class Picked3DReference : IPicked3DReference
{
    public Picked3DReference(string elementUniqueId, double globalX, double globalY, double globalZ)
    {
        Check.IsNotNullOrWhitespace(elementUniqueId, nameof(elementUniqueId));

        ElementUniqueId = elementUniqueId;
        GlobalX = globalX;
        GlobalY = globalY;
        GlobalZ = globalZ;
    }

    public string ElementUniqueId { get; }
    public double GlobalX { get; }
    public double GlobalY { get; }
    public double GlobalZ { get; }
}
