/*
 * Holds the data objects for free-form rebar. One records a coordinate frame. BarGeometryData
 * holds bar geometry: path curves plus termination normals, orientations and rotation angles. It
 * can be deep-copied, read from an existing rebar's 3D path computation data, and transformed.
 * EdgeConstraintInfo reads a rebar constraint to a host edge or host edge cover into edge curves,
 * with unbound tangent lines extending past both ends of the chain. For cover constraints, each
 * edge is first offset by its cover distances. GetDistance reads the stored constraint, so
 * CreateFromConstraint must first have been called with a non-null constraint.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;
using ReinforcementUtilities;
using Autodesk.Reinforcement.Utilities;

namespace FreeFormRebar
{
    /// <summary>
    /// data class which manages coordinate system of a discretized freeform edge. Used for bar creation and rebar shape editor
    /// </summary>
    class CoordSystemData {
        public Transform CoordSystem { get; set; }
        public FreeFormFace pathFaceThatWasUsed { get; set; }
        public bool IsOnPathExtension { get; set; }
    }


    /// <summary>
    /// data class which manages input geometry to create reinforcement bar instances
    /// </summary>
    internal class BarGeometryData
    {

        /// <summary>
        /// the unique curves which make very smooth continuity from a start to an end
        /// </summary>
        public IList<Curve> Curves { get; set; } = new List<Curve>();

        public BarGeometryData() { }
        /// <summary>
        /// Each curve is cloned, so transforming the copy leaves the source curves unchanged;
        /// normals, orientations and angles are assigned directly.
        /// </summary>
        public BarGeometryData(BarGeometryData other)
        {
            foreach (Curve c in other.Curves)
            {
                Curves.Add(c.Clone());
            }

            terminationNormalAtStart = other.terminationNormalAtStart;
            terminationNormalAtEnd = other.terminationNormalAtEnd;

            terminationOrientationAtStart = other.terminationOrientationAtStart;
            terminationOrientationAtEnd = other.terminationOrientationAtEnd;
            terminationRotationAtStart = other.terminationRotationAtStart;
            terminationRotationAtEnd = other.terminationRotationAtEnd;
        }
        /// <summary>
        /// create bar input geometry from rebar instance (used for 3D shape editor)
        /// </summary>
        /// <param name="rebar"></param>
        /// <returns></returns>
        public static BarGeometryData CreateFromRebar(Rebar rebar)
        {
            BarGeometryData geomData = new BarGeometryData();

            RebarFreeFormAccessor accessor = rebar.GetFreeFormAccessor();
            geomData.Curves = accessor.GetComputationDataFor3DPathSet().GetCurves();
            // Termination plane normals are indexed 0 for the start and 1 for the end, matching
            // the AtStart/AtEnd properties.
            geomData.terminationNormalAtStart = accessor.GetComputationDataFor3DPathSet().GetTerminationPlaneNormal(0);
            geomData.terminationNormalAtEnd = accessor.GetComputationDataFor3DPathSet().GetTerminationPlaneNormal(1);
            geomData.terminationOrientationAtStart = accessor.GetComputationDataFor3DPathSet().TerminationOrientationAtStart;
            geomData.terminationOrientationAtEnd = accessor.GetComputationDataFor3DPathSet().TerminationOrientationAtEnd;
            geomData.terminationRotationAtStart = accessor.GetComputationDataFor3DPathSet().TerminationRotationAngleAtStart;
            geomData.terminationRotationAtEnd = accessor.GetComputationDataFor3DPathSet().TerminationRotationAngleAtEnd;

            return geomData;
        }



        /// <summary>
        /// apply transformation on rebar input geometry
        /// </summary>
        /// <param name="trf"></param>
        public void transform(Transform trf)
        {
            // Each curve is replaced in place by a transformed copy, so the list keeps its length
            // and order.
            for (int i = 0; i < Curves.Count; i++)
            {
                Curves[i] = Curves[i].CreateTransformed(trf);
            }

            // Normals are directions, so OfVector applies only the rotational part of the
            // transform. A null normal stays null, and orientations and rotation angles are left
            // unchanged.
            if (terminationNormalAtStart != null)
                terminationNormalAtStart = trf.OfVector(terminationNormalAtStart);

            if (terminationNormalAtEnd != null)
                terminationNormalAtEnd = trf.OfVector(terminationNormalAtEnd);
        }
        public XYZ terminationNormalAtStart { get; set; }
        public XYZ terminationNormalAtEnd { get; set; }

        public RebarTerminationOrientation terminationOrientationAtStart { get; set; }
        public RebarTerminationOrientation terminationOrientationAtEnd { get; set; }
        public double terminationRotationAtStart;
        public double terminationRotationAtEnd;
    }

    /// <summary>
    /// data extracting a constraint in the constraint manager
    /// </summary>
    internal class EdgeConstraintInfo
    {
        public RebarConstraint constraint { get; set; } = null;
        public IList<EdgeAndTransform> edgeAndTrfs { get; set; } = null;
        /// <summary>
        /// -1 means no constraint has been read yet.
        /// </summary>
        public int handleTag { get; set; } = -1;
        public Line extensionAtStart { get; set; }= null;
        public Line extensionAtEnd { get; set; } = null;

        public bool CreateFromConstraint(Document doc, RebarConstraint rebarConstraint)
        {
            if (rebarConstraint == null)
                return false;

            constraint = rebarConstraint;
            handleTag = rebarConstraint.GetCustomHandleTag();

            // The edges come with their transforms. The chained curves built from them are used
            // only to find the chain's first and last curve for the extensions.
            var edgesAndTrfs = FreeFormFace.GetEdgesAndTrf(constraint);
            var curves = Rebar3DPathServer.GetContinuousCurveLoopFromEdges(edgesAndTrfs);

            // With no edges the read fails, although constraint and handleTag have already been
            // stored.
            if (edgesAndTrfs.Count == 0)
                return false;

            if (rebarConstraint.IsToHostEdge())
            {
                edgeAndTrfs = edgesAndTrfs;
                // The start line runs backwards along the reversed start tangent and the end line
                // forward along the end tangent, so together they prolong the chain beyond both
                // ends.
                extensionAtStart = Line.CreateUnbound(curves.First().GetEndPoint(0), 
                    CurveUtils.getCurveTangent(curves.First(), 0) * -1);
                extensionAtEnd = Line.CreateUnbound(curves.Last().GetEndPoint(1),
                    CurveUtils.getCurveTangent(curves.Last(), 1));
            }
            else if (rebarConstraint.IsToHostEdgeCover())
            {
                edgeAndTrfs = new List<EdgeAndTransform>();
                foreach (var edgeAndTrf in edgesAndTrfs)
                {
                    var intersections = new List<IntersectionInfo>() { new IntersectionInfo(edgeAndTrf.FreeFormFace0, edgeAndTrf.FreeFormFace1, edgeAndTrf.GetCurve()) };
                    // Each edge becomes an intersection of its two faces and is offset by the
                    // negated cover distances of targets 0 and 1 for that edge's index.
                    var offseter = new CurveOffset(intersections, -rebarConstraint.GetTargetCoverTypeForToHostEdgeConstraint(edgesAndTrfs.IndexOf(edgeAndTrf), 0).CoverDistance, -rebarConstraint.GetTargetCoverTypeForToHostEdgeConstraint(edgesAndTrfs.IndexOf(edgeAndTrf), 1).CoverDistance);
                    string warn = "";
                    var edc = offseter.Generate(out warn);

                    // A null result, anything other than exactly one offset curve, or any warning
                    // aborts the whole read. Edges added before the failure remain in edgeAndTrfs.
                    if (edc == null || edc.Count != 1 || warn != "")
                    {
                        return false;
                    }

                    // The new entry keeps the constraint and edge index, but its curve is replaced
                    // by the offset curve.
                    EdgeAndTransform newEdgeAndTrf = new EdgeAndTransform(rebarConstraint, edgesAndTrfs.IndexOf(edgeAndTrf));
                    newEdgeAndTrf.EdgeCurve = edc[0].CurveTrf;
                    edgeAndTrfs.Add(newEdgeAndTrf);

                    // Extensions come from the offset curve of whichever original edge matches the
                    // chain's first or last curve. A single edge can set both, and if no edge
                    // matches, that extension stays null.
                    if (CurveUtils.IsTheSameAs(edgeAndTrf.GetCurve(), curves.First()))
                    {
                        extensionAtStart = Line.CreateUnbound(edc[0].CurveTrf.GetEndPoint(0), CurveUtils.getCurveTangent(edc[0].CurveTrf, 0) * -1);
                    }
                    if (CurveUtils.IsTheSameAs(edgeAndTrf.GetCurve(), curves.Last()))
                    {
                        extensionAtEnd = Line.CreateUnbound(edc[0].CurveTrf.GetEndPoint(1), CurveUtils.getCurveTangent(edc[0].CurveTrf, 1));
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any constraint that is not to a host edge is read as an edge-cover distance.
        /// </summary>
        public double GetDistance()
        {
            if (!constraint.IsToHostEdge())
            {
                return constraint.GetDistanceToTargetHostEdgeCover();
            }
            return constraint.GetDistanceToTargetHostEdge();
        }
    }
}
