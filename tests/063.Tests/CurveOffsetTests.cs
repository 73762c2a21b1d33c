using System.Collections.Generic;
using Autodesk.Revit.DB;
using FreeFormRebar;
using Xunit;

public class CurveOffsetTests
{
    [Fact]
    public void Offsetting_an_edge_leaves_the_input_intersection_as_it_was()
    {
        // A box 10 long (x), 4 wide (y), 1 high; the offset edge is where its top (face 1) meets its front (face 2).
        Solid box = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 4, 0)),
            Line.CreateBound(new XYZ(10, 4, 0), new XYZ(0, 4, 0)), Line.CreateBound(new XYZ(0, 4, 0), XYZ.Zero)
        }) }, XYZ.BasisZ, 1);
        Curve edge = Line.CreateBound(new XYZ(0, 0, 1), new XYZ(10, 0, 1));
        var input = new IntersectionInfo(new FreeFormFace(box.Faces[1], Transform.Identity), new FreeFormFace(box.Faces[2], Transform.Identity), edge);

        List<IntersectionInfo> offset = new CurveOffset(new List<IntersectionInfo> { input }, -0.2, -0.2).Generate(out string message);

        Assert.Equal("", message);
        // The covers, negated as the 3D path passes them, move the edge 0.2 inside both faces.
        Assert.True(Assert.Single(offset).CurveTrf.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 0.2, 0.8), 1e-4));
        Assert.Same(edge, input.CurveTrf);
    }
}
