using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core;

/// <summary>Min/max bounds; Core can implement MinimumPoint/MaximumPoint without Revit by computing from meshes.</summary>
internal sealed class SimpleOutline : IOutline
{
    /// <summary>
    /// Bounds are mutable so Expand can grow one outline across many meshes.
    /// </summary>
    private double _minX, _minY, _minZ;
    private double _maxX, _maxY, _maxZ;

    internal SimpleOutline(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
    {
        _minX = minX; _minY = minY; _minZ = minZ;
        _maxX = maxX; _maxY = maxY; _maxZ = maxZ;
    }

    public IXYZ MinimumPoint => new SimpleXYZ(_minX, _minY, _minZ);
    public IXYZ MaximumPoint => new SimpleXYZ(_maxX, _maxY, _maxZ);

    /// <summary>
    /// Inclusive on all faces, with tolerance widening each side. For example, with max X at 10, a
    /// tolerance of 0.5 accepts X of 10.5.
    /// </summary>
    public bool Contains(IXYZ point, double tolerance)
    {
        return point.X >= _minX - tolerance && point.X <= _maxX + tolerance
            && point.Y >= _minY - tolerance && point.Y <= _maxY + tolerance
            && point.Z >= _minZ - tolerance && point.Z <= _maxZ + tolerance;
    }

    /// <summary>
    /// Works from the empty outline, because the first point becomes both min and max on every
    /// axis.
    /// </summary>
    internal void Expand(IXYZ point)
    {
        _minX = Math.Min(_minX, point.X);
        _minY = Math.Min(_minY, point.Y);
        _minZ = Math.Min(_minZ, point.Z);
        _maxX = Math.Max(_maxX, point.X);
        _maxY = Math.Max(_maxY, point.Y);
        _maxZ = Math.Max(_maxZ, point.Z);
    }

    /// <summary>
    /// Min starts at the largest double and max at the most negative, so the outline is inverted
    /// until expanded and IsValid returns false.
    /// </summary>
    internal static SimpleOutline Empty() => new SimpleOutline(double.MaxValue, double.MaxValue, double.MaxValue, double.MinValue, double.MinValue, double.MinValue);

    /// <summary>
    /// False for an outline that was never expanded.
    /// </summary>
    internal bool IsValid() => _minX <= _maxX && _minY <= _maxY && _minZ <= _maxZ;
}
