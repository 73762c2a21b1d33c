namespace FreeFormRebar;
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

/// <summary>
/// Represents Edge of Single Loop (Line or Arc) and 2 Faces associated with it (originating Solid Face above and below plane).
/// Base element of <see cref="IntersectionSegment.SegmentType.Edge"/> mesh in <see cref="FreeFormBarsOnSurface"/> class.
/// </summary>
public class EdgeAndTransform
{
    /// <summary>
    /// platform edge data from Host
    /// </summary>
    /// <param name="constraint"></param>
    /// <param name="targetIndex"></param>
    public EdgeAndTransform(RebarConstraint constraint, int targetIndex)
    {
        // Faces 0 and 1 are read from the same target index, so they belong to this edge.
        TargetHostEdgeAndTransform edgeAndTransform = constraint.GetTargetHostEdgeAndTransform(targetIndex);
        Edge = edgeAndTransform.GetTargetHostEdge();
        Transform = edgeAndTransform.GetHostEdgeTransform();
        FreeFormFace0 = new FreeFormFace(constraint, targetIndex, 0);
        FreeFormFace1 = new FreeFormFace(constraint, targetIndex, 1);
    }

    /// <summary>
    /// model curve data
    /// </summary>
    /// <param name="edgeCurve"></param>
    public EdgeAndTransform(Curve edgeCurve)
    {
        // Edge, Transform and both faces stay null here, so face-based callers need the constraint
        // constructor.
        EdgeCurve = edgeCurve;
    }

    /// <summary>
    /// returns edge geometry transformed.
    /// </summary>
    /// <returns></returns>
    public Curve GetCurve()
    {
        // A model curve is returned as is; it has no transform applied to it.
        if (EdgeCurve != null )
        {
            return EdgeCurve;
        }
        // Edge geometry is in host coordinates until the transform is applied.
        Curve curve = Edge.AsCurve();
        if (Transform != null)
        {
            curve = curve.CreateTransformed(Transform);
        }
        return curve;
    }
    /// <summary>
    /// Platform Revit Boundary Edge
    /// </summary>
    public Edge Edge { get; set; }
    /// <summary>
    /// this class will use either Platform Face of Boundary Edge, or this Model curve.
    /// </summary>
    public Curve EdgeCurve { get; set; }
    /// <summary>
    /// Transform is applied to the Edge geometry
    /// </summary>
    public Transform Transform { get; set; }
    /// <summary>
    /// face on Origin solid above SketchPlane
    /// </summary>
    public FreeFormFace FreeFormFace0 { get; set; }
    /// <summary>
    /// face on Origin solid below SketchPlane
    /// </summary>
    public FreeFormFace FreeFormFace1 { get; set; }
}
