/*
 * Turns an ordered chain of corner points into Advance Steel beams that follow it, either as one
 * PolyBeam or as separate straight beams joined by bent beams, end shortenings and welds. Callers
 * add points, set BendRadius and CornerShortening, may set OffSet (which rewrites the stored
 * corners in place), then call InitialiseGeometry or InitialiseGeometryAsCircle, and only then a
 * Create overload. The initialise step fills the shared arrays m_arrMyPoints and m_arrMyVerts from
 * the corner list and sets m_bFoundPoints. Every Create overload reads those arrays, so calling
 * Create first leaves them null. Each created object is passed to FinaliseObjects together with
 * the caller's CreatedObjectInformation list and role counter, both by reference.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using System;
using System.Collections.Generic;
using System.Linq;
using static Autodesk.AdvanceSteel.Geometry.Vector3d;
using static ZalviRo.Utilities;
namespace ZalviRo
{

    /// <summary>
    /// Holds one beam run: the working corner list, the profile it is built with, and the expanded
    /// point and vertex arrays that the Create overloads consume.
    /// </summary>
    public class TieBeamsByCorners
    {
        /// <summary>
        /// Working corner list; the OffSet setter overwrites its entries in place, so after that
        /// call it no longer holds the points that were added.
        /// </summary>
        private List<Point3d> m_lstOffsetCornerPoints;
        private string m_sProfileName;
        private string m_sClassName;
        private string m_sSectionName;
        private double m_dBendRadius;
        private double m_dOffSet;
        private double m_dCornerShortening;
        /// <summary>
        /// Set by the initialise methods; the PolyBeam Create overload builds nothing while it is
        /// false, and it stays false for fewer than two corners.
        /// </summary>
        private bool m_bFoundPoints;
        /// <summary>
        /// Expanded points: with a bend radius each inner corner becomes two tangent points, so
        /// entries at even index i and i + 1 form a straight leg and entries i - 1 and i bound an
        /// arc.
        /// </summary>
        private Point3d[] m_arrMyPoints;
        /// <summary>
        /// Parallel to m_arrMyPoints; an arc's radius, centre and normal are stored at the index of
        /// its first tangent point.
        /// </summary>
        private VertexInfo[] m_arrMyVerts;
        /// <summary>
        /// Role counter handed by reference to FinaliseObjects for every BeamShortening feature
        /// this instance creates.
        /// </summary>
        private int m_FeatureCount;
        /// <summary>
        /// Class and section names are derived from the profile key through Common; the key itself
        /// is what the beam constructors receive.
        /// </summary>
        public TieBeamsByCorners(string ProfileHHashName)
        {
            m_lstOffsetCornerPoints = new List<Point3d>();
            m_bFoundPoints = false;
            m_sProfileName = ProfileHHashName;
            m_sClassName = Common.GetProfileClass(m_sProfileName);
            m_sSectionName = Common.GetProfileName(m_sProfileName);
        }
        /// <summary>
        /// Corners are used in the order they are added, so each pair of consecutive entries
        /// defines one segment of the run.
        /// </summary>
        public Point3d AddNextPoint
        {
            set
            {
                m_lstOffsetCornerPoints.Add(value);
            }
        }
        public List<Point3d> AddPoints
        {
            set
            {
                m_lstOffsetCornerPoints.AddRange(value);
            }
        }
        public int PointCount
        {
            get
            {
                return m_lstOffsetCornerPoints.Count;
            }
        }
        /// <summary>
        /// Read by InitialiseGeometry and by the Create overloads, so it must be set before both;
        /// zero or less means sharp corners with no arcs.
        /// </summary>
        public double BendRadius
        {
            set
            {
                m_dBendRadius = value;
            }
        }
        /// <summary>
        /// When non-zero it replaces the computed tangent length at every inner corner, and the
        /// weld-based Create then builds no bent beams.
        /// </summary>
        public double CornerShortening
        {
            set
            {
                m_dCornerShortening = value;
            }
        }
        /// <summary>
        /// Moves the whole chain sideways by the given distance, rewriting m_lstOffsetCornerPoints;
        /// a second assignment offsets the already moved points again.
        /// </summary>
        public double OffSet
        {
            set
            {
                m_dOffSet = value;

                // Radius of the AutoCAD marker circles drawn at each extended line end; it grows
                // by 5 after each circle, so successive markers stay distinguishable.
                double dCircleRadius = 5;


                List<LineSeg3d> lstLinksFoobar = new List<LineSeg3d>();
                int iIndex = 0;
                // Each corner is overwritten only in the switch at the end of its own iteration,
                // so the forward points i + 1 and i + 2 read here are still the unmoved ones.
                for (int i = 0; i <= m_lstOffsetCornerPoints.Count - 2; i++)
                {
                    Vector3d VectorA = m_lstOffsetCornerPoints[i + 1].Subtract(m_lstOffsetCornerPoints[i]);
                    Vector3d VectorB = null;
                    Vector3d VectorC = null;
                    Vector3d VectorD;
                    // VectorC is the reference direction crossed with the segment to obtain the
                    // sideways offset; a two-point run simply uses the Z axis.
                    if (m_lstOffsetCornerPoints.Count > 2)
                    {
                        iIndex = i;
                        switch (iIndex)
                        {
                            // Every segment except the last takes its reference from the following
                            // segment: the cross product of that direction with its horizontal
                            // perpendicular, passed through GetVectorInverse.
                            case int n when n < m_lstOffsetCornerPoints.Count - 2:
                                {
                                    Vector3d l2V = m_lstOffsetCornerPoints[i + 2].Subtract(m_lstOffsetCornerPoints[i + 1]);
                                    VectorD = l2V.CrossProduct(kZAxis);
                                    VectorC = Geometry.GetVectorInverse(l2V.CrossProduct(VectorD));

                                    break;
                                }
                            // The last segment has no follower, so the previous segment (corner i,
                            // still unmoved, minus corner i - 1, already moved) supplies the
                            // reference instead.
                            case int n when n == m_lstOffsetCornerPoints.Count - 2:
                                {
                                    Vector3d l2V = m_lstOffsetCornerPoints[i].Subtract(m_lstOffsetCornerPoints[i - 1]);
                                    VectorD = l2V.CrossProduct(kZAxis);
                                    VectorC = Geometry.GetVectorInverse(l2V.CrossProduct(VectorD));

                                    break;
                                }
                        }
                    }
                    else
                    {
                        VectorC = kZAxis;
                    }

                    // A cross product, so VectorB is perpendicular to both the segment and
                    // VectorC; with VectorC = Z and a segment along +X it points along -Y.
                    VectorB = VectorA.CrossProduct(VectorC);   //this is the vector that we wish to use

                    // Each offset line is stretched 1000 past both ends so that neighbouring
                    // offset lines still cross when the offset pushes the corner beyond the
                    // original segment ends.
                    Point3d ptLineStart = Geometry.GetPointInDirection(Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i], VectorB, m_dOffSet), VectorA, -1000);
                    Point3d ptLineEnd = Geometry.GetPointInDirection(Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i + 1], VectorB, m_dOffSet), VectorA, 1000);
                    AcadToolFunctions.AddCircle(Common.GetAcadPointFromASPoint(ptLineStart), dCircleRadius);
                    dCircleRadius += 5;
                    AcadToolFunctions.AddCircle(Common.GetAcadPointFromASPoint(ptLineEnd), dCircleRadius);
                    dCircleRadius += 5;
                    lstLinksFoobar.Add(new LineSeg3d(ptLineStart, ptLineEnd));

                    // Corner i is finalised here: the first corner is moved straight out, and
                    // later corners are replaced by the crossing of the previous and current
                    // offset lines.
                    switch (i)
                    {
                        case 0:

                            m_lstOffsetCornerPoints[i] = Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i], VectorB, m_dOffSet);
                            // With only two corners this single iteration is also the last, so the
                            // end point is moved as well.
                            if (i == m_lstOffsetCornerPoints.Count - 2)
                            {
                                m_lstOffsetCornerPoints[i + 1] = Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i + 1], VectorB, m_dOffSet);
                            }

                            break;

                        // On the last segment both its start corner (the crossing) and its end
                        // point (offset directly) are set, because no further iteration would
                        // touch the end.
                        case int n when n == m_lstOffsetCornerPoints.Count - 2:

                            Point3d[] arrLastIntersections = null;
                            // Only a single crossing is accepted; parallel or non-meeting lines
                            // leave the corner at its unmoved position. This branch uses a
                            // tolerance of 0.001 where the others use 0.0001.
                            if (lstLinksFoobar[lstLinksFoobar.Count - 2].IntersectWith(lstLinksFoobar[lstLinksFoobar.Count - 1], out arrLastIntersections, new Tol(0.001, 0.001)) && arrLastIntersections.Count() == 1)
                            {
                                m_lstOffsetCornerPoints[i] = arrLastIntersections[0];
                            }
                            m_lstOffsetCornerPoints[i + 1] = Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i + 1], VectorB, m_dOffSet);

                            break;

                        // Inner corner: e.g. corners (0,0,0), (1000,0,0), (1000,1000,0) give
                        // offset lines on opposite sides of the two legs, and corner 1 moves to
                        // where they cross.
                        default:

                            Point3d[] arrIntersections = null;
                            if (lstLinksFoobar[lstLinksFoobar.Count - 2].IntersectWith(lstLinksFoobar[lstLinksFoobar.Count - 1], out arrIntersections, new Tol(0.0001, 0.0001)) && arrIntersections.Count() == 1)
                            {
                                m_lstOffsetCornerPoints[i] = arrIntersections[0];
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only records the distance; no corner is moved. InitialiseGeometryAsCircle adds it to the
        /// circle radius.
        /// </summary>
        public double OffSetCirclcular
        {
            set
            {
                m_dOffSet = value;
            }
        }


        /// <summary>
        /// Same in-place offset as OffSet, but the sideways direction is always the segment crossed
        /// with Z, so every segment is shifted in the XY plane and no marker circles are drawn.
        /// </summary>
        public double Old_OffSet
        {
            set
            {
                m_dOffSet = value;
                List<LineSeg3d> lstLinksFoobar = new List<LineSeg3d>();

                for (int i = 0; i <= m_lstOffsetCornerPoints.Count - 2; i++)
                {
                    Vector3d VectorA = m_lstOffsetCornerPoints[i + 1].Subtract(m_lstOffsetCornerPoints[i]);
                    // For the run (0,0,0) → (1000,0,0) → (1000,1000,0) the first leg shifts toward
                    // -Y and the second toward +X, so corner 1 moves to the outside of the turn.
                    Vector3d VectorB = VectorA.CrossProduct(kZAxis);   //this is the vector that we wish to use
                    Point3d ptLineStart = Geometry.GetPointInDirection(Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i], VectorB, m_dOffSet), VectorA, -1000);
                    Point3d ptLineEnd = Geometry.GetPointInDirection(Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i + 1], VectorB, m_dOffSet), VectorA, 1000);
                    lstLinksFoobar.Add(new LineSeg3d(ptLineStart, ptLineEnd));

                    switch (i)
                    {
                        case 0:
                            m_lstOffsetCornerPoints[i] = Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i], VectorB, m_dOffSet);
                            if (i == m_lstOffsetCornerPoints.Count - 2)
                            {
                                m_lstOffsetCornerPoints[i + 1] = Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i + 1], VectorB, m_dOffSet);
                            }

                            break;

                        case int n when n == m_lstOffsetCornerPoints.Count - 2:

                            Point3d[] arrLastIntersections = null;
                            if (lstLinksFoobar[lstLinksFoobar.Count - 2].IntersectWith(lstLinksFoobar[lstLinksFoobar.Count - 1], out arrLastIntersections, new Tol(0.0001, 0.0001)) && arrLastIntersections.Count() == 1)
                            {
                                m_lstOffsetCornerPoints[i] = arrLastIntersections[0];
                            }
                            m_lstOffsetCornerPoints[i + 1] = Geometry.GetPointInDirection(m_lstOffsetCornerPoints[i + 1], VectorB, m_dOffSet);
                            break;

                        default:

                            Point3d[] arrIntersections = null;
                            if (lstLinksFoobar[lstLinksFoobar.Count - 2].IntersectWith(lstLinksFoobar[lstLinksFoobar.Count - 1], out arrIntersections, new Tol(0.0001, 0.0001)) && arrIntersections.Count() == 1)
                            {
                                m_lstOffsetCornerPoints[i] = arrIntersections[0];
                            }
                            break;
                    }


                }
            }
        }
        /// <summary>
        /// Returns the live list rather than a copy, so changes made by the caller alter the
        /// corners used by InitialiseGeometry.
        /// </summary>
        public List<Point3d> PointsOffset
        {
            get
            {
                return m_lstOffsetCornerPoints;
            }
        }
        /// <summary>
        /// Expands the corner list into m_arrMyPoints and m_arrMyVerts; it must run after
        /// BendRadius, CornerShortening and any offset, and before Create.
        /// </summary>
        public void InitialiseGeometry()
        {
            int iPointIndex = 0;
            int iCornerIndex = 0;
            int count = m_lstOffsetCornerPoints.Count;

            switch (count)
            {
                case 2:

                    m_arrMyPoints = Enumerable.Repeat(new Point3d(), m_lstOffsetCornerPoints.Count).ToArray();
                    m_arrMyVerts = Enumerable.Repeat(new VertexInfo(), m_lstOffsetCornerPoints.Count).ToArray();

                    foreach (var points in m_lstOffsetCornerPoints)
                    {
                        m_arrMyPoints[iPointIndex] = points;
                        ++iPointIndex;
                    }

                    break;
                // With zero or one corner the arrays are left unassigned and no geometry is
                // flagged.
                case int n when n < 2:

                    m_bFoundPoints = false;

                    break;

                default:

                    // Each inner corner becomes two tangent points while both ends stay: 4 corners
                    // give (4 - 2) * 2 + 2 = 6 points.
                    int iPointCount = (m_lstOffsetCornerPoints.Count - 2) * 2 + 2;
                    Point3d ptPrevious = null;
                    Vector3d VectorToPrevious = null;
                    Vector3d VectorToNext = null;

                    // With no bend radius the corners are copied unchanged and every vertex keeps
                    // its default, giving sharp corners.
                    if (m_dBendRadius > 0)
                    {
                        m_arrMyPoints = Enumerable.Repeat(new Point3d(), iPointCount).ToArray();
                        m_arrMyVerts = Enumerable.Repeat(new VertexInfo(), iPointCount).ToArray();

                        double dTangentLength;
                        foreach (var ptCorner in m_lstOffsetCornerPoints)
                        {
                            switch (iCornerIndex)
                            {
                                case 0:
                                    m_arrMyPoints[iPointIndex] = ptCorner;
                                    ++iPointIndex;
                                    break;
                                case int n when n == m_lstOffsetCornerPoints.Count - 1:
                                    m_arrMyPoints[iPointIndex] = ptCorner;
                                    ++iPointIndex;
                                    break;
                                default:
                                    {
                                        ptPrevious = m_lstOffsetCornerPoints[iCornerIndex - 1];
                                        var ptNext = m_lstOffsetCornerPoints[iCornerIndex + 1];
                                        VectorToPrevious = ptPrevious.Subtract(ptCorner);
                                        VectorToNext = ptNext.Subtract(ptCorner);
                                        // VectorNormal is normal to the plane of the two legs;
                                        // negating VectorInPlane gives the part of the previous
                                        // leg's direction perpendicular to the next leg, i.e.
                                        // toward the inside of the bend.
                                        var VectorNormal = VectorToNext.CrossProduct(VectorToPrevious);
                                        var VectorInPlane = VectorToNext.CrossProduct(VectorNormal);

                                        // The angle between the two legs; the tangent length R /
                                        // tan(angle / 2) runs from the corner to where an arc of
                                        // radius R meets each leg. For a 90 degree corner with R =
                                        // 50, tan 45° = 1, so 50.
                                        dTangentLength = VectorToPrevious.GetAngleTo(VectorToNext);
                                        dTangentLength = m_dBendRadius / Math.Tan(dTangentLength / 2);    //this is the half the angle bisector a tangent to arc

                                        // A non-zero shortening overrides the computed length, so
                                        // the points no longer match an arc of m_dBendRadius.
                                        if (m_dCornerShortening != 0)
                                        {
                                            dTangentLength = m_dCornerShortening;
                                        }

                                        // The first point lies back along the incoming leg and the
                                        // second along the outgoing leg, both at the same distance
                                        // from the corner.
                                        m_arrMyPoints[iPointIndex] = Geometry.GetPointInDirection(ptCorner, VectorToPrevious, dTangentLength);
                                        ++iPointIndex;
                                        m_arrMyPoints[iPointIndex] = Geometry.GetPointInDirection(ptCorner, VectorToNext, dTangentLength);
                                        // The arc data goes on the first tangent point; its centre
                                        // is the second tangent point moved one radius toward the
                                        // inside of the bend.
                                        m_arrMyVerts[iPointIndex - 1] = new VertexInfo(m_dBendRadius, Geometry.GetPointInDirection(m_arrMyPoints[iPointIndex], VectorInPlane.Negate(), m_dBendRadius), VectorNormal);
                                        ++iPointIndex;
                                        break;
                                    }
                            }

                            ++iCornerIndex;
                        }
                    }
                    else
                    {
                        m_arrMyPoints = Enumerable.Repeat(new Point3d(), m_lstOffsetCornerPoints.Count).ToArray();
                        m_arrMyVerts = Enumerable.Repeat(new VertexInfo(), m_lstOffsetCornerPoints.Count).ToArray();

                        foreach (var points in m_lstOffsetCornerPoints)
                        {
                            m_arrMyPoints[iPointIndex] = points;
                            ++iPointIndex;
                        }
                    }

                    break;
            }
            // Any point written into the arrays marks the geometry as ready for the Create
            // overloads.
            if (iPointIndex > 0)
            {
                m_bFoundPoints = true;
            }
        }
        /// <summary>
        /// Builds a full circle from the first stored corner and a centre as two half arcs; the
        /// list needs at least one point.
        /// </summary>
        public void InitialiseGeometryAsCircle(Point3d CentrePoint)
        {
            m_arrMyPoints = Enumerable.Repeat(new Point3d(), 2).ToArray();
            m_arrMyVerts = Enumerable.Repeat(new VertexInfo(), 2).ToArray();
            // Radial direction from the centre to the first corner; both points are placed along
            // this line.
            Vector3d VectorAB = Geometry.GetVectorBetweenPoints(CentrePoint, m_lstOffsetCornerPoints[0]);
            Vector3d VectorPerpendicular = VectorAB.CrossProduct(kZAxis);
            // Crossing the radial direction with its horizontal perpendicular gives a vector lying
            // in the vertical plane through the radius and perpendicular to it, which for a
            // horizontal radius is vertical.
            Vector3d VectorNormal = VectorAB.CrossProduct(VectorPerpendicular); //this is the normal
            // Example: centre (0,0,0), first corner (100,0,0) and offset 10 give radius 110; the
            // first point moves 10 outward, and the second is placed 220 back along the same line,
            // on the far side of the centre.
            double dRadius = CentrePoint.DistanceTo(m_lstOffsetCornerPoints[0]) + m_dOffSet;
            m_arrMyPoints[0] = Geometry.GetPointInDirection(m_lstOffsetCornerPoints[0], VectorAB, m_dOffSet);
            m_arrMyPoints[1] = Geometry.GetPointInDirection(m_arrMyPoints[0], Geometry.GetVectorInverse(VectorAB), dRadius * 2);

            // Both vertices share the radius, centre and normal, so each half of the polyline is
            // an arc of the same circle.
            m_arrMyVerts[0] = new VertexInfo(dRadius, CentrePoint, VectorNormal);
            m_arrMyVerts[1] = new VertexInfo(dRadius, CentrePoint, VectorNormal);
            if (m_arrMyPoints.Count() > 0)
            {
                m_bFoundPoints = true;
            }
        }

       


        /// <summary>
        /// Builds one PolyBeam along the prepared points and arcs; it returns false without
        /// building anything when no geometry was flagged.
        /// </summary>
        public bool Create(ref List<CreatedObjectInformation> arrCOI, ref PolyBeam CreatedPolyBeam, string Role, ref int RoleNo, bool AsCircle = false)
        {
            bool Success = false;
            if (m_bFoundPoints)
            {
                Polyline3d Polyline = null;
                {
                    // AsCircle is forwarded to the Polyline3d constructor with the points and
                    // vertex data; it belongs with geometry from InitialiseGeometryAsCircle.
                    Polyline = new Polyline3d(m_arrMyPoints, m_arrMyVerts, AsCircle, true);
                }
                {
                    CreatedPolyBeam = new PolyBeam(m_sProfileName, Polyline, kZAxis);
                }
                if (CreatedPolyBeam != null)
                {
                    CreatedPolyBeam.Role = Role;
                    CreatedPolyBeam.RefAxis = Beam.eRefAxis.kGravityAxis;
                    CreatedPolyBeam.StructuralMember = AtomicElement.EStructuralMember.eUndef;
                    Success = FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref CreatedPolyBeam, ref arrCOI, Role, ref RoleNo);
                }
            }
            return Success;
        }
        /// <summary>
        /// Builds separate straight beams, plus bent beams and welds at each arc when a bend radius
        /// is set, or end shortenings and welds at each joint when it is not.
        /// </summary>
        public bool Create(ref List<CreatedObjectInformation> arrCOI, ref List<FilerObject> CreatedElements, string Role, ref int RoleNo, int WeldType, double WeldSize, int WeldNo)
        {
            List<FilerObject> CreatedWelds = new List<FilerObject>();
            // Initial arc count for a bent run: 6 points give 6 / 2 - 1 = 2, one per inner corner.
            int iPolylineCount = System.Convert.ToInt32((m_arrMyPoints.Count() / 2.0) - 1);
            if (m_dBendRadius > 0)
            {
                // Steps over straight legs only: pairs (0,1), (2,3) and so on; the arc between
                // legs lies from point i - 1 to i.
                for (int i = 0; i <= m_arrMyPoints.Count() - 1; i = i + 2)
                {
                    StraightBeam StrBeam = new StraightBeam(m_sProfileName, m_arrMyPoints[i], m_arrMyPoints[i + 1], kZAxis);
                    StrBeam.RefAxis = Beam.eRefAxis.kGravityAxis;
                    if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref StrBeam, ref arrCOI, Role, ref RoleNo))
                    {
                        CreatedElements.Add(StrBeam);

                        // When CornerShortening is non-zero no bent beams or welds are made, and
                        // the initial arc count remains in the final sum.
                        if (i > 0 && m_dCornerShortening == 0)
                        {
                            // A point on the arc midway between its ends: one radius from the
                            // centre, toward the midpoint of the chord between the two tangent
                            // points.
                            Vector3d sVectorFromPolyBeam = Geometry.GetMidPointBetween(m_arrMyPoints[i - 1], m_arrMyPoints[i]).Subtract(m_arrMyVerts[i - 1].Center);
                            Point3d MidPointOnPlate = Geometry.GetPointInDirection(m_arrMyVerts[i - 1].Center, sVectorFromPolyBeam, m_dBendRadius);

                            // Bent beams are not added to CreatedElements, so its last two entries
                            // are always the straight legs before and after this arc.
                            BentBeam BBeam = new BentBeam(m_sProfileName, m_arrMyVerts[i - 1].Normal, m_arrMyPoints[i], MidPointOnPlate, m_arrMyPoints[i - 1]);
                            BBeam.RefAxis = Beam.eRefAxis.kGravityAxis;
                            if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref BBeam, ref arrCOI, Role, ref RoleNo))
                            {
                                CreatedWelds.Add(StrBeam);
                                // Welds the incoming leg to the arc at its first tangent point,
                                // and the current leg to the arc at the second.
                                ZalviRo.Create.CreateWeldAt(ref arrCOI, WeldType, WeldSize, CreatedElements[CreatedElements.Count - 2], BBeam, m_arrMyPoints[i - 1], kXAxis, kYAxis, ref WeldNo);
                                ZalviRo.Create.CreateWeldAt(ref arrCOI, WeldType, WeldSize, CreatedElements[CreatedElements.Count - 1], BBeam, m_arrMyPoints[i], kXAxis, kYAxis, ref WeldNo);
                                // CreatedWelds gains one entry per finished arc, so this replaces
                                // the initial estimate with the number of arcs actually built.
                                iPolylineCount = CreatedWelds.Count;
                            }
                        }
                    }
                }
            }
            else
            {
                iPolylineCount = 0;
                // Sharp corners: one straight beam per consecutive pair of points, each end cut at
                // a joint by a shortening.
                for (int i = 0; i <= m_arrMyPoints.Count() - 2; i++)
                {

                    StraightBeam StrBeam = new StraightBeam(m_sProfileName, m_arrMyPoints[i], m_arrMyPoints[i + 1], kZAxis);
                    StrBeam.Role = Role;
                    StrBeam.RefAxis = Beam.eRefAxis.kGravityAxis;
                    if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref StrBeam, ref arrCOI, Role, ref RoleNo))
                    {
                        // Shortenings only apply when there is at least one joint, i.e. three or
                        // more points.
                        if (m_arrMyPoints.Count() - 2 > 0)
                        {
                            // Each cut uses the plane bisecting the joint's two directions; the
                            // first beam is cut only at its far joint, the last only at its near
                            // joint, and middle beams at both.
                            switch (i)
                            {
                                case 0:
                                    {
                                        BeamShortening Shortening = new BeamShortening();
                                        StrBeam.AddFeature(Shortening);
                                        Shortening.Set(m_arrMyPoints[i + 1], Geometry.GetBisectingPerpendicularVector(m_arrMyPoints[i + 1], m_arrMyPoints[i], m_arrMyPoints[i + 2]), Beam.eEnd.kAEnd);
                                        FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref Shortening, ref arrCOI, "Feature", ref m_FeatureCount);

                                        break;
                                    }

                                case int n when n == m_arrMyPoints.Count() - 2:
                                    {
                                        BeamShortening Shortening = new BeamShortening();
                                        StrBeam.AddFeature(Shortening);
                                        Shortening.Set(m_arrMyPoints[i], Geometry.GetBisectingPerpendicularVector(m_arrMyPoints[i], m_arrMyPoints[i + 1], m_arrMyPoints[i - 1]), Beam.eEnd.kZEnd);
                                        FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref Shortening, ref arrCOI, "Feature", ref m_FeatureCount);

                                        break;
                                    }

                                // A middle beam needs two features, one per joint, each finalised
                                // separately under the "Feature" role.
                                default:
                                    {
                                        BeamShortening Shortening = new BeamShortening();
                                        StrBeam.AddFeature(Shortening);
                                        Shortening.Set(m_arrMyPoints[i], Geometry.GetBisectingPerpendicularVector(m_arrMyPoints[i], m_arrMyPoints[i + 1], m_arrMyPoints[i - 1]), Beam.eEnd.kZEnd);
                                        FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref Shortening, ref arrCOI, "Feature", ref m_FeatureCount);

                                        Shortening = new BeamShortening();
                                        StrBeam.AddFeature(Shortening);
                                        Shortening.Set(m_arrMyPoints[i + 1], Geometry.GetBisectingPerpendicularVector(m_arrMyPoints[i + 1], m_arrMyPoints[i], m_arrMyPoints[i + 2]), Beam.eEnd.kAEnd);
                                        FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref Shortening, ref arrCOI, "Feature", ref m_FeatureCount);

                                        break;
                                    }
                            }

                        }
                        StrBeam.ReprMode = 1;
                        StrBeam.StructuralMember = AtomicElement.EStructuralMember.eUndef;
                        CreatedElements.Add(StrBeam);
                    }

                    // Every beam after the first is welded at the shared point to the entry added
                    // to CreatedElements just before it.
                    if (i > 0)
                    {
                        ZalviRo.Create.CreateWeldAt(ref arrCOI, WeldType, WeldSize, CreatedElements[CreatedElements.Count - 2], StrBeam, m_arrMyPoints[i], kXAxis, kYAxis, ref WeldNo);
                    }

                }
            }

            // n points describe n - 1 pieces, straight and arc together: 4 bent points give 2 legs
            // + 1 arc = 3, and any entries already in CreatedElements also count here.
            if (CreatedElements.Count + iPolylineCount == m_arrMyPoints.Count() - 1)  //only returns true if they created all segments
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds only the straight legs of a bent run, each changed in length at both ends by
        /// EndExtension, with no arcs, welds or shortenings.
        /// </summary>
        public bool Create(ref List<CreatedObjectInformation> arrCOI, ref List<FilerObject> CreatedElements, string Role, ref int RoleNo, double EndExtension = 0)
        {
            List<FilerObject> CreatedWelds = new List<FilerObject>();
            // Counts the arcs that are not built, so the final check can still succeed when every
            // straight leg was created.
            int iPolylineCount = System.Convert.ToInt32((m_arrMyPoints.Count() / 2.0) - 1);
            if (m_dBendRadius > 0)
            {
                for (int i = 0; i <= m_arrMyPoints.Count() - 1; i = i + 2)
                {
                    // Start and end are moved in opposite senses along the same vector, so both
                    // ends of a leg change by EndExtension.
                    Vector3d VectorFromOtherPoint = Geometry.GetVectorBetweenPoints(m_arrMyPoints[i + 1], m_arrMyPoints[i]);
                    Point3d NewStart = Geometry.GetPointInDirection(m_arrMyPoints[i], VectorFromOtherPoint, EndExtension);
                    Point3d NewEnd = Geometry.GetPointInDirection(m_arrMyPoints[i + 1], VectorFromOtherPoint, -EndExtension);
                    StraightBeam StrBeam = new StraightBeam(m_sProfileName, NewStart, NewEnd, kZAxis);
                    StrBeam.RefAxis = Beam.eRefAxis.kGravityAxis;
                    StrBeam.StructuralMember = AtomicElement.EStructuralMember.eUndef;
                    if (FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref StrBeam, ref arrCOI, Role, ref RoleNo))
                    {
                        CreatedElements.Add(StrBeam);
                    }
                }
            }
           
            // With no bend radius nothing is built here, and the result depends only on this
            // count.
            if (CreatedElements.Count + iPolylineCount == m_arrMyPoints.Count() - 1)  //only returns true if they created all segments
            {
                return true;
            }
            return false;
        }

    }



}
