/*
 * Carries a grid line's geometry for tool output: its name, curve kind, endpoints, length,
 * midpoint and orientation vectors, with points and lengths in feet. The properties are plain
 * settable data. Nothing here computes or checks them, so whoever fills the object must keep
 * Direction and PlaneNormal normalized and consistent with the endpoints.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace Autodesk.MCP.Tools.Models;

public class GridGeometryInfo
{
    [Description("Name of the grid.")]
    public string? GridName { get; set; }

    [Description("Type of the underlying curve, e.g. Line or Arc.")]
    public string? CurveType { get; set; }

    [Description("Start point of the grid curve in feet.")]
    public XYZ? StartPoint { get; set; }

    [Description("End point of the grid curve in feet.")]
    public XYZ? EndPoint { get; set; }

    [Description("Length of the grid curve in feet.")]
    public double Length { get; set; }

    [Description("Normalized direction vector from StartPoint to EndPoint.")]
    public XYZ? Direction { get; set; }

    [Description("Midpoint of the grid curve in feet.")]
    public XYZ? MidPoint { get; set; }

    [Description("Normalized normal to the vertical plane of the grid. Lies in the horizontal plane, perpendicular to Direction.")]
    public XYZ? PlaneNormal { get; set; }
}
