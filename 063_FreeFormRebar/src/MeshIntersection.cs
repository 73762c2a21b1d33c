/*
 * Finds where two tessellated faces cross by intersecting their meshes triangle against triangle
 * and joining the pieces into curves. CalculateIntersection triangulates and transforms both faces
 * into the static mesh1 and mesh2 fields, which BuildOctree and GetCurves then read, so those
 * fields must be set first and two overlapping calls would overwrite each other's meshes.
 * BuildOctree recursively splits the triangle index lists of both meshes around averaged
 * coordinates. GetCurves pairs the indices left in each leaf, intersects each pair's planes, clips
 * that line to both triangles and keeps their common chord, and CurveCalculations.ConnectCurves
 * joins the chords.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FreeFormRebar
{
    public static class MeshIntersection
    {
        /// <summary>
        /// Caps recursion depth, which matters because triangles that straddle a split go to both
        /// children, so a split need not shrink the lists and only this limit stops the recursion.
        /// </summary>
        const int MaxDepth = 18; // Or some other limiting factor

        /// <summary>
        /// Set by CalculateIntersection and read by BuildOctree, GetCurves and the triangle
        /// lookups; they hold the meshes already transformed by their faces' transforms.
        /// </summary>
        static Mesh mesh1;
        static Mesh mesh2;
        /// <summary>
        /// Candidate pairs of (mesh1 triangle index, mesh2 triangle index); GetCurves replaces it
        /// with a new set and LoadIndices fills it.
        /// </summary>
        static HashSet<KeyValuePair<int, int>> triangleIntersections;

        /// <summary>
        /// Returns null when either face cannot be triangulated; otherwise every triangle of both
        /// meshes starts in the root, with Axis.Z passed so the first split compares X coordinates.
        /// </summary>
        public static List<Curve> CalculateIntersection(IntersectionInfo InputFaces)
        {
            // The octree naturally divides alternate between X,Y, and Z.
            // a root at Z=0 will have children at X=0, and root at X=0 will have children at Y=0, and root at Y=0 will have children at Z=0. ect...

            // Dont even attempt to process when one or more of the squares is not tesselated.
            mesh1 = InputFaces.FirstFace.Triangulate();
            if (mesh1 == null)
            {
                return null;
            }
            // Both meshes are put through their face's transform so their vertices share one
            // coordinate system before any comparison.
            mesh1 = mesh1.get_Transformed(InputFaces.FirstFace.Transform);


            mesh2 = InputFaces.SecondFace.Triangulate();
            if (mesh2 == null)
            {
                return null;
            }
            mesh2 = mesh2.get_Transformed(InputFaces.SecondFace.Transform);

            // Start the process
            var tree = BuildOctree(Enumerable.Range(0,(int)mesh1.NumTriangles).ToList(), Enumerable.Range(0, mesh2.NumTriangles).ToList(), 0, Axis.Z);
            // GetCurves returns null instead of an empty list when no triangle pair yields a
            // chord, and that null is passed on to ConnectCurves.
            List<FreeFormCurve> meshIntersectionCurves = GetCurves(tree);

            // For some reason, the list of mesh curve segments in the tree appear to be somewhat sorted, but not completely. Below is code to parse them into loops.
            List<Curve> connectedCurves = CurveCalculations.ConnectCurves(meshIntersectionCurves);

            return connectedCurves;
        }

        /// <summary>
        /// parentSplitAxis picks the coordinate this node splits on: Z means X, X means Y and Y
        /// means Z, so successive levels cycle X, Y, Z. Each node gets at most two children, one
        /// per side of the split.
        /// </summary>
        private static Octree BuildOctree(List<int> m1Triangles, List<int> m2Triangles, int currentDepth, Axis parentSplitAxis)
        {
                Octree node = new Octree();

            #region 1. check to terminate recursion
            // A node becomes a leaf at depth 18 or once both meshes have fewer than 10 triangles
            // in it. Because at least one list then holds 10 or more, the average below never
            // divides by zero.
            if (currentDepth >= MaxDepth || (m1Triangles.Count < 10 && m2Triangles.Count < 10))
                {
                    // We're at max depth so we can't subdivide
                    node.M1Indices = m1Triangles;
                    node.M2Indices = m2Triangles;
                    // A null Children list marks a leaf; inner nodes keep the empty list from the
                    // constructor, and LoadIndices treats both the same.
                    node.Children = null;
                    return node;
                }
            #endregion

            #region 2. Find splitting point (point in which recusion hyperplane will intersect)
            // The split value is the mean of one coordinate of each triangle's first vertex, over
            // both meshes together.
            double splitValue = 0;
            try
            {
                // Figure out our split point to be the avgerage location
                foreach (var index in m1Triangles)
                {
                    // incremtntaly compute the average
                    switch (parentSplitAxis)
                    {
                        // Under Axis.Z the X coordinate is summed, matching the partition switch
                        // below, which also compares X for Axis.Z.
                        case Axis.Z:
                            splitValue += mesh1.get_Triangle(index).get_Vertex(0).X;
                            break;
                        case Axis.X:
                            splitValue += mesh1.get_Triangle(index).get_Vertex(0).Y;
                            break;
                        case Axis.Y:
                            splitValue += mesh1.get_Triangle(index).get_Vertex(0).Z;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
           
            try
            {
                foreach (var index in m2Triangles)
                {
                    // incremtntaly compute the average
                    switch (parentSplitAxis)
                    {
                        case Axis.Z:
                            splitValue += mesh2.get_Triangle(index).get_Vertex(0).X;
                            break;
                        case Axis.X:
                            splitValue += mesh2.get_Triangle(index).get_Vertex(0).Y;
                            break;
                        case Axis.Y:
                            splitValue += mesh2.get_Triangle(index).get_Vertex(0).Z;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }

            // Example: four triangles whose first vertices have X 0, 2, 4 and 6 give (0+2+4+6)/4 =
            // 3.
            splitValue /= m1Triangles.Count + m2Triangles.Count;
            #endregion

            #region 3. calculate child octree indicies (nodes above/ below the axis defined above, recurse)

            // List 1 collects triangles below the split value, list 2 those above, for each mesh
            // separately.
            List<int> m1ChildIndicies1 = new List<int>();
            List<int> m1ChildIndicies2 = new List<int>();

            List<int> m2ChildIndicies1 = new List<int>();
            List<int> m2ChildIndicies2 = new List<int>();

            foreach (var index in m1Triangles)
            {
                //Compute ourself whether a triangle is entirly above or bellow parent splitting hyperplane
                MeshTriangle tri = mesh1.get_Triangle(index);

                XYZ p1 = tri.get_Vertex(0);
                XYZ p2 = tri.get_Vertex(1);
                XYZ p3 = tri.get_Vertex(2);

                // A triangle goes to one side only when all three vertices are strictly past the
                // split; with split 3, X values 4, 5 and 6 go to list 2, while 1, 2 and 5 straddle
                // and go to both.
                switch (parentSplitAxis)
                {
                    case Axis.Z:
                        if(p1.X > splitValue && p2.X > splitValue && p3.X > splitValue)
                        {
                            m1ChildIndicies2.Add(index);
                        }
                        else if (p1.X < splitValue && p2.X < splitValue && p3.X < splitValue)
                        {
                            m1ChildIndicies1.Add(index);
                        }
                        else
                        {
                            // Straddling triangles, and triangles with any vertex exactly on the
                            // split value, go to both children so no crossing near the split can
                            // be lost.
                            m1ChildIndicies2.Add(index);
                            m1ChildIndicies1.Add(index);
                        }
                        break;
                    case Axis.X:
                        if (p1.Y > splitValue && p2.Y > splitValue && p3.Y > splitValue)
                        {
                            m1ChildIndicies2.Add(index);
                        }
                        else if (p1.Y < splitValue && p2.Y < splitValue && p3.Y < splitValue)
                        {
                            m1ChildIndicies1.Add(index);
                        }
                        else
                        {
                            m1ChildIndicies2.Add(index);
                            m1ChildIndicies1.Add(index);
                        }
                        break;
                    case Axis.Y:
                        if (p1.Z > splitValue && p2.Z > splitValue && p3.Z > splitValue)
                        {
                            m1ChildIndicies2.Add(index);
                        }
                        else if (p1.Z < splitValue && p2.Z < splitValue && p3.Z < splitValue)
                        {
                            m1ChildIndicies1.Add(index);
                        }
                        else
                        {
                            m1ChildIndicies2.Add(index);
                            m1ChildIndicies1.Add(index);
                        }
                        break;
                    default:
                        break;
                }

            }
            foreach (var index in m2Triangles)
            {
                //Compute ourself whether a triangle is entirly above or bellow parent splitting hyperplane
                MeshTriangle tri = mesh2.get_Triangle(index);

                XYZ p1 = tri.get_Vertex(0);
                XYZ p2 = tri.get_Vertex(1);
                XYZ p3 = tri.get_Vertex(2);

                switch (parentSplitAxis)
                {
                    case Axis.Z:
                        if (p1.X > splitValue && p2.X > splitValue && p3.X > splitValue)
                        {
                            m2ChildIndicies2.Add(index);
                        }
                        else if (p1.X < splitValue && p2.X < splitValue && p3.X < splitValue)
                        {
                            m2ChildIndicies1.Add(index);
                        }
                        else
                        {
                            m2ChildIndicies2.Add(index);
                            m2ChildIndicies1.Add(index);
                        }
                        break;
                    case Axis.X:
                        if (p1.Y > splitValue && p2.Y > splitValue && p3.Y > splitValue)
                        {
                            m2ChildIndicies2.Add(index);
                        }
                        else if (p1.Y < splitValue && p2.Y < splitValue && p3.Y < splitValue)
                        {
                            m2ChildIndicies1.Add(index);
                        }
                        else
                        {
                            m2ChildIndicies2.Add(index);
                            m2ChildIndicies1.Add(index);
                        }
                        break;
                    case Axis.Y:
                        if (p1.Z > splitValue && p2.Z > splitValue && p3.Z > splitValue)
                        {
                            m2ChildIndicies2.Add(index);
                        }
                        else if (p1.Z < splitValue && p2.Z < splitValue && p3.Z < splitValue)
                        {
                            m2ChildIndicies1.Add(index);
                        }
                        else
                        {
                            m2ChildIndicies2.Add(index);
                            m2ChildIndicies1.Add(index);
                        }
                        break;
                    default:
                        break;
                }

            }

            // Axis.X is the default, so a parent of Axis.Z passes X on; X passes Y and Y passes Z.
            Axis nextAxisToSplipton = Axis.X;

            if (parentSplitAxis == Axis.X)
            {
                nextAxisToSplipton = Axis.Y;
            }

            if (parentSplitAxis == Axis.Y)
            {
                nextAxisToSplipton = Axis.Z;
            }

            // Don't add empty childeren
            if (m1ChildIndicies1.Count > 0 && m2ChildIndicies1.Count > 0)
            {
                // A side is only recursed into when both meshes have triangles there, since a pair
                // needs one triangle from each. A node with no children keeps empty index lists
                // and contributes no pairs.
                node.Children.Add(BuildOctree(m1ChildIndicies1, m2ChildIndicies1, currentDepth + 1, nextAxisToSplipton));
            }

            if (m1ChildIndicies2.Count > 0 && m2ChildIndicies2.Count > 0)
            {
                node.Children.Add(BuildOctree(m1ChildIndicies2, m2ChildIndicies2, currentDepth + 1, nextAxisToSplipton));
            }
            #endregion

            return node;
        }
        /// <summary>
        /// Walks the tree depth first and, at every leaf, adds each mesh1 index paired with each
        /// mesh2 index. Because a straddling triangle can sit in many leaves, the same pair may
        /// come up repeatedly; KeyValuePair compares by its two values, so the HashSet keeps each
        /// pair once.
        /// </summary>
        private static void LoadIndices(Octree octree)
        {
            if (octree.Children != null && octree.Children.Count > 0)
            {
                foreach (var node in octree.Children)
                {
                    LoadIndices(node);
                }
            }
            else
            {
                foreach (var m1Index in octree.M1Indices)
                {
                    foreach (var m2Index in octree.M2Indices)
                    {
                        triangleIntersections.Add(new KeyValuePair<int, int>(m1Index, m2Index));
                    }
                }

            }
        }
        /// <summary>
        /// Turns candidate pairs into chord segments. Each pair is first rejected cheaply, then the
        /// two triangle planes are intersected, and the resulting line is clipped to both
        /// triangles.
        /// </summary>
        private static List<FreeFormCurve> GetCurves(Octree octree)
        {
            // A new set is made on each call so pairs from a previous mesh are not carried over.
            triangleIntersections = new HashSet<KeyValuePair<int, int>>();
            LoadIndices(octree);

            List<FreeFormCurve> curves = new List<FreeFormCurve>();

            foreach (var tris in triangleIntersections)
            {
                // Any exception while handling one pair drops only that pair; the loop continues
                // with the rest.
                try
                {
                    //set up triangles and plane for temporary load later
                    MeshTriangle tri1 = mesh1.get_Triangle(tris.Key);
                    MeshTriangle tri2 = mesh2.get_Triangle(tris.Value);

                    // Pairs that MeshTriangleUtils.CanIntersectTriangle rejects are skipped before
                    // any plane work.
                    if (!MeshTriangleUtils.CanIntersectTriangle(tri1, tri2))
                    {
                        continue;
                    }
                    Plane tri1Plane = Plane.CreateByThreePoints(tri1.get_Vertex(0), tri1.get_Vertex(1), tri1.get_Vertex(2));
                    Plane tri2Plane = Plane.CreateByThreePoints(tri2.get_Vertex(0), tri2.get_Vertex(1), tri2.get_Vertex(2));
                    Line r = null;

                    IntersectionResult3D result = Intersect2Planes(tri1Plane, tri2Plane, out r);
                    // Only parallel, distinct planes are skipped here; Coincide falls through with
                    // r still null and is passed on as the line.
                    if (result == IntersectionResult3D.Disjoint)
                    {
                        continue;
                    }

                    FreeFormCurve crv = null;
                    crv = IntersectLineWithTriangles(tri1, tri2, r);
                    if (crv != null)
                    {
                        curves.Add(crv);
                    }
                }
                catch
                {
                }
            }
            // An empty result is reported as null rather than an empty list.
            if (curves.Count == 0)
            {
                return null;
            }
            return curves;
        }
        /// <summary>
        /// Computes the intersection line of two planes: its direction is the cross product of the
        /// normals, and a point on it is found by fixing one coordinate at zero and solving both
        /// plane equations for the other two.
        /// </summary>
        private static IntersectionResult3D Intersect2Planes(Plane p1, Plane p2, out Line l)
        {
            l = null;
            XYZ vectordot = p1.Normal.CrossProduct(p2.Normal);

            double absX = vectordot.X > 0 ? vectordot.X : -vectordot.X;
            double absY = vectordot.Y > 0 ? vectordot.Y : -vectordot.Y;
            double absZ = vectordot.Z > 0 ? vectordot.Z : -vectordot.Z;

            // double.Epsilon is the smallest positive double, so only a cross product that is
            // exactly zero counts as parallel.
            if (absX + absY + absZ < double.Epsilon)
            {
                // Planes are parallel, check if they're identical
                XYZ wop = p2.Origin - p1.Origin;
                // Parallel planes coincide when the vector between their origins has exactly zero
                // component along the normal; any nonzero value, however small, gives Disjoint.
                if (p1.Normal.DotProduct(wop) == 0)
                {
                    return IntersectionResult3D.Coincide;
                }
                else
                {
                    return IntersectionResult3D.Disjoint;
                }
            }

            // maxc names the largest component of the direction (1 X, 2 Y, 3 Z); that coordinate
            // is set to zero and used as the divisor, so the division is by the biggest available
            // value. Ties fall to the later axis.
            int maxc;
            if (absX > absY)
            {
                if (absX > absZ)
                {
                    maxc = 1;
                }
                else
                {
                    maxc = 3;
                }
            }
            else
            {
                if (absY > absZ)
                {
                    maxc = 2;
                }
                else
                {
                    maxc = 3;
                }
            }

            XYZ lp = XYZ.Zero;

            // d1 and d2 are the constants in n·p + d = 0 for each plane.
            double d1 = -p1.Normal.DotProduct(p1.Origin);
            double d2 = -p2.Normal.DotProduct(p2.Origin);

            // Example: plane z=0 (normal (0,0,1), d1 0) and plane x=2 (normal (1,0,0), origin
            // (2,0,0), d2 -2) give direction (0,1,0), so maxc is 2 and lp = ((0·0 − (−2)·1)/1, 0,
            // (−2·0 − 0·1)/1) = (2,0,0), which lies on both planes.
            switch (maxc)
            {
                case 1:
                    lp = new XYZ(0, (d2 * p1.Normal.Z - d1 * p2.Normal.Z) / vectordot.X, (d1 * p2.Normal.Y - d2 * p1.Normal.Y) / vectordot.X);
                    break;
                case 2:
                    lp = new XYZ((d1 * p2.Normal.Z - d2 * p1.Normal.Z) / vectordot.Y, 0, (d2 * p1.Normal.X - d1 * p2.Normal.X) / vectordot.Y);
                    break;
                case 3:
                    lp = new XYZ((d2 * p1.Normal.Y - d1 * p2.Normal.Y) / vectordot.Z, (d1 * p2.Normal.X - d2 * p1.Normal.X) / vectordot.Z, 0);
                    break;
                default:
                    break;
            }
            // The direction is the raw cross product, not scaled to unit length.
            l = Line.CreateUnbound(lp, vectordot);

            return IntersectionResult3D.Intersect;
        }
        /// <summary>
        /// Finds the chord each triangle cuts from the plane-intersection line, then returns the
        /// part the two chords share, or null when either chord is missing or degenerate or they do
        /// not overlap. pointsArray slots 0 and 1 hold triangle1's chord ends, slots 2 and 3
        /// triangle2's.
        /// </summary>
        private static FreeFormCurve IntersectLineWithTriangles(MeshTriangle triangle1, MeshTriangle triangle2, Line planeIntersection)
        {
            XYZ[] pointsArray = new XYZ[4];

            FreeFormCurve seg1 = null;
            FreeFormCurve seg2 = null;

            // Edges are v0→v1, v2→v1 and v2→v0; the directions do not matter because only crossing
            // points are taken.
            Line[] lines1 = new Line[]
         {
            Line.CreateBound(triangle1.get_Vertex(0), triangle1.get_Vertex(1)),
            Line.CreateBound(triangle1.get_Vertex(2), triangle1.get_Vertex(1)),
            Line.CreateBound(triangle1.get_Vertex(2),triangle1.get_Vertex(0))
         };

            CurveIntersectResult[] intersectResult1 = new CurveIntersectResult[3];
            intersectResult1[0] = lines1[0].Intersect(planeIntersection, CurveIntersectResultOption.Detailed);
            bool lineset = false;
            // An edge lying along the line gives a Subset result and becomes the chord itself;
            // later edges are then not tested. When no edge is a Subset, all three results are
            // computed.
            if (intersectResult1[0]?.Result == SetComparisonResult.Subset)  //for identical triangles on both side
            {
                seg1 = MeshTriangleUtils.GetFreeFormLine(lines1[0]);
                lineset = true;
            }
            else
            {
                intersectResult1[1] = lines1[1].Intersect(planeIntersection, CurveIntersectResultOption.Detailed);
                if (intersectResult1[1]?.Result == SetComparisonResult.Subset)  //for identical triangles on both side
                {
                    seg1 = MeshTriangleUtils.GetFreeFormLine(lines1[1]);
                    lineset = true;
                }
                else
                {
                    intersectResult1[2] = lines1[2].Intersect(planeIntersection, CurveIntersectResultOption.Detailed);
                    if (intersectResult1[2]?.Result == SetComparisonResult.Subset)  //for identical triangles on both side
                    {
                        seg1 = MeshTriangleUtils.GetFreeFormLine(lines1[2]);
                        lineset = true;
                    }
                }
            }

            // Otherwise the chord ends are the first overlap point of the first edge hit, then of
            // the second. Example: triangle (0,0,0),(2,0,0),(0,2,0) and the line x=1 in z=0 give
            // (1,0,0) on edge 0 and (1,1,0) on edge 1.
            if (!lineset)
            {
                if (intersectResult1[0]?.GetOverlaps().Count > 0)
                {
                    pointsArray[0] = intersectResult1[0]?.GetOverlaps()[0].Point;
                }
                if (intersectResult1[1]?.GetOverlaps().Count > 0)
                {
                    if (pointsArray[0] == null)
                    {
                        pointsArray[0] = intersectResult1[1]?.GetOverlaps()[0].Point;
                    }
                    else
                    {
                        pointsArray[1] = intersectResult1[1]?.GetOverlaps()[0].Point;
                    }
                }
                // When the line passes through a vertex, two edges report the same point; the
                // third edge's point is then used as the second end.
                if (pointsArray[1] == null || pointsArray[1].IsAlmostEqualTo(pointsArray[0]))
                {
                    if (intersectResult1[2]?.GetOverlaps().Count > 0)
                    {
                        pointsArray[1] = intersectResult1[2]?.GetOverlaps()[0].Point;
                        intersectResult1[2] = null;
                    }
                }
                try
                {
                    // Fewer than two crossing points means the line misses the triangle.
                    if (pointsArray[0] == null || pointsArray[1] == null)
                    {
                        return null;
                    }
                    // Ends that are almost equal, as when the line only touches a corner, leave
                    // seg1 null, so the method returns null.
                    if (!pointsArray[0].IsAlmostEqualTo(pointsArray[1]))
                    {
                        seg1 = FreeFormCurve.CreateBound(pointsArray[0], pointsArray[1]);
                    }
                }
                catch
                {
                    return null;
                }
            }

            if (seg1 == null)
            {
                return null;
            }
            // The same steps build triangle2's chord into slots 2 and 3.
            Line[] lines2 = new Line[]
            {
               Line.CreateBound(triangle2.get_Vertex(0), triangle2.get_Vertex(1)),
               Line.CreateBound(triangle2.get_Vertex(2), triangle2.get_Vertex(1)),
               Line.CreateBound(triangle2.get_Vertex(2),triangle2.get_Vertex(0))
            };
            CurveIntersectResult[] intersectResult2 = new CurveIntersectResult[3];
            intersectResult2[0] = lines2[0].Intersect(planeIntersection, CurveIntersectResultOption.Detailed);
            bool lineset2 = false;
            if (intersectResult2[0]?.Result == SetComparisonResult.Subset)  //for identical triangles on both side
            {
                seg2 = MeshTriangleUtils.GetFreeFormLine(lines2[0]);
                lineset2 = true;
            }
            else
            {
                intersectResult2[1] = lines2[1].Intersect(planeIntersection, CurveIntersectResultOption.Detailed);
                if (intersectResult2[1]?.Result == SetComparisonResult.Subset)  //for identical triangles on both side
                {
                    seg2 = MeshTriangleUtils.GetFreeFormLine(lines2[1]);
                    lineset2 = true;
                }
                else
                {
                    intersectResult2[2] = lines2[2].Intersect(planeIntersection, CurveIntersectResultOption.Detailed);
                    if (intersectResult2[2]?.Result == SetComparisonResult.Subset)  //for identical triangles on both side
                    {
                        seg2 = MeshTriangleUtils.GetFreeFormLine(lines2[2]);
                        lineset2 = true;
                    }
                }
            }
            if (!lineset2)
            {
                if (intersectResult2[0]?.GetOverlaps().Count > 0)
                {
                    pointsArray[2] = intersectResult2[0]?.GetOverlaps()[0].Point;
                }
                if (intersectResult2[1]?.GetOverlaps().Count > 0)
                {
                    if (pointsArray[2] == null)
                    {
                        pointsArray[2] = intersectResult2[1]?.GetOverlaps()[0].Point;
                    }
                    else
                    {
                        pointsArray[3] = intersectResult2[1]?.GetOverlaps()[0].Point;
                    }
                }
                if (pointsArray[3] == null || pointsArray[3].IsAlmostEqualTo(pointsArray[2]))
                {
                    if (intersectResult2[2]?.GetOverlaps().Count > 0)
                    {
                        pointsArray[3] = intersectResult2[2]?.GetOverlaps()[0].Point;
                        intersectResult2[2] = null;
                    }
                }
                try
                {
                    if (pointsArray[2] == null || pointsArray[3] == null)
                    {
                        return null;
                    }
                    if (!pointsArray[2].IsAlmostEqualTo(pointsArray[3]))
                    {
                        seg2 = FreeFormCurve.CreateBound(pointsArray[2], pointsArray[3]);
                    }
                }
                catch
                {
                    return null;
                }
            }

            if (seg2 == null)
            {
                return null;
            }
            // Both chords lie on the same line, so their overlap is the part of that line inside
            // both triangles.
            return Intersect2D_2Segments(seg1, seg2);
        }

        /// <summary>
        /// Returns the overlap of two segments on one common line. Min and Max order points by X,
        /// then Y, then Z, which for points on one line matches their order along it.
        /// </summary>
        private static FreeFormCurve Intersect2D_2Segments(FreeFormCurve S1, FreeFormCurve S2)
        {
            var P1 = S1.GetEndPoint(0);
            var P2 = S1.GetEndPoint(1);
            var P3 = S2.GetEndPoint(0);
            var P4 = S2.GetEndPoint(1);
            // Ps is the later of the two starts and Pe the earlier of the two ends. Example on the
            // X axis: S1 from 0 to 4 and S2 from 3 to 6 give Ps 3 and Pe 4.
            XYZ Ps = Max(Min(P1, P2), Min(P3, P4));  
            XYZ Pe = Min(Max(P1, P2), Max(P3, P4));
            // Min returns one of its own arguments, so this holds when Ps sorts no later than Pe;
            // with S2 from 5 to 6 instead, Ps 5 is after Pe 4 and null is returned. An overlap of
            // a single point also returns null.
            if (Ps == Min(Ps, Pe) && !Ps.IsAlmostEqualTo(Pe))
            {
                return FreeFormCurve.CreateBound(Ps, Pe);
            }
            return null;
        }

        /// <summary>
        /// Compares X, then Y, then Z, treating differences within DoubleUtils.GetTolerance as
        /// equal; when all three tie, p is returned.
        /// </summary>
        private static XYZ Min(XYZ p, XYZ q)
        {
            if (p.X - q.X > DoubleUtils.GetTolerance())
            {
                return q;
            }
            else if (q.X - p.X > DoubleUtils.GetTolerance())
            {
                return p;
            }
            else
            {
                if (p.Y - q.Y > DoubleUtils.GetTolerance())
                {
                    return q;
                }
                else if (q.Y - p.Y > DoubleUtils.GetTolerance())
                {
                    return p;
                }
                else
                {
                    if (p.Z - q.Z > DoubleUtils.GetTolerance())
                    {
                        return q;
                    }
                    else
                    {
                        return p;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Min with the same tolerance, except that a full tie returns q.
        /// </summary>
        private static XYZ Max(XYZ p, XYZ q)
        {
            if (p.X - q.X > DoubleUtils.GetTolerance())
            {
                return p;
            }
            else if (q.X - p.X > DoubleUtils.GetTolerance())
            {
                return q;
            }
            else
            {
                if (p.Y - q.Y > DoubleUtils.GetTolerance())
                {
                    return p;
                }
                else if (q.Y - p.Y > DoubleUtils.GetTolerance())
                {
                    return q;
                }
                else
                {
                    if (p.Z - q.Z > DoubleUtils.GetTolerance())
                    {
                        return p;
                    }
                    else
                    {
                        return q;
                    }
                }
            }
        }
    }
    /// <summary>
    /// One node of the split tree built by BuildOctree. The constructor starts all three lists
    /// empty; BuildOctree replaces the index lists at leaves and sets Children to null there.
    /// </summary>
    public class Octree
    {
        public Octree()
        {
            Children = new List<Octree>();
            M1Indices = new List<int>();
            M2Indices = new List<int>();
        }

        /// <summary>
        /// Null at a leaf; at an inner node it holds zero, one or two children.
        /// </summary>
        public List<Octree> Children { get; set; }
        /// <summary>
        /// Indices into mesh1 triangles at a leaf; M2Indices does the same for mesh2. Both stay
        /// empty at inner nodes.
        /// </summary>
        public List<int> M1Indices { get; set; }
        public List<int> M2Indices { get; set; }
    }
}
