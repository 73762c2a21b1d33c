/*
 * Read-only wrapper that returns the four integer edges of a Revit Rectangle unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class RectangleAdapter(Rectangle instance) : RevitAdapter<Rectangle>(instance), IRectangle
{
    public int Bottom => Instance.Bottom;

    public int Left => Instance.Left;

    public int Right => Instance.Right;

    public int Top => Instance.Top;
}
