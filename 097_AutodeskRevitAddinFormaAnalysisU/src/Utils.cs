using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using static Autodesk.Revit.DB.ExternalResourceTypes;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    public static class Utils
    {
        /// <summary>
        /// Injects a javascript into the internal chromium browser E.g. for messages logging
        /// </summary>
        /// <param name="browserControl">The Chromium browser for Revit</param>
        /// <param name="resourceName">The script to inject</param>
        public static async Task Inject(WebBrowserControl browserControl, string resourceName)
        {
            string script = GetEmbeddedResourceString(resourceName);
            // A missing script is logged and nothing is injected; the method does not throw.
            if (string.IsNullOrEmpty(script))
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Failed to inject js module {resourceName}");
            }
            else
            {
                try
                {
                    // Scripts registered here run on every document the browser creates, so they
                    // must be injected before navigation to take effect on the first page.
                    await browserControl.AddScriptToExecuteOnDocumentCreated(script);
                }
                catch (System.Exception ex)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Failed to inject js module {resourceName}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Gets an embedded resource string.
        /// </summary>
        /// <param name="resourceName">The embedded resource name</param>
        /// <returns>The resource text or null if not found.</returns>
        public static string GetEmbeddedResourceString(string resourceName)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Resource names combine the assembly's default namespace with the Scripts folder,
                // so a script must be embedded from that folder to be found.
                string name = $"Autodesk.Revit.Addin.FormaAnalysisUI.Scripts.{resourceName}";
                using (Stream? s = assembly.GetManifestResourceStream(name))
                {
                    if (s == null)
                    {
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Could not load {resourceName}");
                        return null;
                    }

                    using (StreamReader r = new StreamReader(s))
                    {
                        return r.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Could not load {resourceName}: {e.Message}");
                return null;
            }
        }

        private static Schema GetResultsSchema()
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(new Guid("54C199C1-A3DC-45A2-8983-49A5DD10D6BF"));
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            // Anyone can read the stored results, but only the registered vendor can write them.
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
            schemaBuilder.SetVendorId("ADSK");
            schemaBuilder.SetSchemaName("FormaResultsSchema");
            FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField("data", typeof(string));
            fieldBuilder.SetDocumentation("The results for forma wind analysis");
            return schemaBuilder.Finish();
        }

        public static IList<BuiltInCategory> GetBuildingCategories()
        {
            return
            [
                (BuiltInCategory)(-2006202),
                (BuiltInCategory)(-2006203),
                (BuiltInCategory)(-2006204),
                (BuiltInCategory)(-2006205),
                (BuiltInCategory)(-2006133),
                (BuiltInCategory)(-2006135),
                (BuiltInCategory)(-2006241),
                (BuiltInCategory)(-2006134),
                (BuiltInCategory)(-2006245),
                (BuiltInCategory)(-2006246),
                (BuiltInCategory)(-2006137),
                (BuiltInCategory)(-2006248),
                BuiltInCategory.OST_Columns,
                BuiltInCategory.OST_Doors,
                (BuiltInCategory)(-2001370),
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_GenericModel,
                BuiltInCategory.OST_Ramps,
                BuiltInCategory.OST_Roofs,
                BuiltInCategory.OST_Stairs,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Windows,
                BuiltInCategory.OST_CurtainWallPanels,
                (BuiltInCategory)(-2000090),
                BuiltInCategory.OST_CurtainWallMullions,
                (BuiltInCategory)(-2000173),
                (BuiltInCategory)(-2000323),
                (BuiltInCategory)(-2000320),
                (BuiltInCategory)(-2000322),
                (BuiltInCategory)(-2000321),
                BuiltInCategory.OST_Mass,
                (BuiltInCategory)(-2003413),
                (BuiltInCategory)(-2003403),
                (BuiltInCategory)(-2003415),
                (BuiltInCategory)(-2003412),
                (BuiltInCategory)(-2003414),
                (BuiltInCategory)(-2003416),
                (BuiltInCategory)(-2000175),
                (BuiltInCategory)(-2000176),
                (BuiltInCategory)(-2000947),
                (BuiltInCategory)(-2000948),
                (BuiltInCategory)(-2000949),
                (BuiltInCategory)(-2000946),
                (BuiltInCategory)(-2001393),
                (BuiltInCategory)(-2001391),
                (BuiltInCategory)(-2001390),
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_StructuralFraming,
                (BuiltInCategory)(-2000181),
                BuiltInCategory.OST_Site,
            ];
        }

        public static IList<BuiltInCategory> GetTerrainCategories()
        {
            return [(BuiltInCategory)(-2001079), BuiltInCategory.OST_Topography, (BuiltInCategory)(-2001122)];
        }

        public static bool IsModelDrawingViewType(ViewType viewType)
        {
            return viewType switch
            {
                ViewType.FloorPlan or ViewType.Elevation or ViewType.ThreeD or ViewType.EngineeringPlan or ViewType.AreaPlan
                    or ViewType.Section or ViewType.Detail or ViewType.Walkthrough => true,
                _ => false,
            };
        }

        public static XYZ Min(XYZ a, XYZ b)
        {
            // A null argument returns the other one, so a running minimum can start from null; two
            // nulls give null.
            if (a == null)
                return b;
            if (b == null)
                return a;

            return new XYZ(double.Min(a.X, b.X), double.Min(a.Y, b.Y), double.Min(a.Z, b.Z));
        }

        public static XYZ Max(XYZ a, XYZ b)
        {
            if (a == null)
                return b;
            if (b == null)
                return a;

            return new XYZ(double.Max(a.X, b.X), double.Max(a.Y, b.Y), double.Max(a.Z, b.Z));
        }

        /// <summary>
        /// Represents a triangle - this uses a class instead of struct because when using a struct only a copy (or reference) of the triangle was passed
        /// around which then required a large amount of code to update it = not very elegant.
        /// </summary>
        private class Triangle
        {
            /// <summary>
            /// Index of the first vertex
            /// </summary>
            public int Index1;

            /// <summary>
            /// Index of the second vertex
            /// </summary>
            public int Index2;

            /// <summary>
            /// Index of the third vertex
            /// </summary>
            public int Index3;

            /// <summary>
            /// X coordinate of the circumcentre
            /// </summary>
            public float CircumCenterX;

            /// <summary>
            /// Y coordinate of the circumcentre
            /// </summary>
            public float CircumCenterY;

            /// <summary>
            /// Square of the circumradius - this is the threshold for whether a point resides in the circumcircle
            /// </summary>
            public float CircumRadiusSquared;

            /// <summary>
            /// Check whether the triangle contains the specified vertex
            /// </summary>
            /// <param name="vertexIndex">The vertex index to check</param>
            /// <returns>Whether the triangle contains the vertex</returns>
            [MethodImpl(MethodImplOptions.AggressiveOptimization)]
            public bool ContainsVertex(int vertexIndex)
            {
                return Index1 == vertexIndex || Index2 == vertexIndex || Index3 == vertexIndex;
            }
        }

        /// <summary>
        /// Uniquely identifies an triangle edge as an ordered pair of indices - the lowest index comes first
        /// </summary>
        private readonly struct Edge : IEquatable<Edge>
        {
            public readonly int Index1;
            public readonly int Index2;

            [MethodImpl(MethodImplOptions.AggressiveOptimization)]
            public Edge(int index1, int index2)
            {
                // Storing the smaller index first makes the edge between a and b equal to the edge
                // between b and a, which the toggling in the hash sets relies on.
                if (index1 <= index2)
                {
                    Index1 = index1;
                    Index2 = index2;
                }
                else
                {
                    Index1 = index2;
                    Index2 = index1;
                }
            }

            public bool Equals(Edge other)
            {
                return Index1 == other.Index1 && Index2 == other.Index2;
            }

            public override bool Equals(object obj)
            {
                if (obj is Edge other)
                {
                    return Equals(other);
                }

                return false;
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(Index1, Index2);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        private static void CalculateCircumcircle(Triangle triangle, float[] x, float[] y)
        {
            // Standard method of obtaining a circumradius
            // https://en.wikipedia.org/wiki/Circumcircle#Cartesian_coordinates

            var x1 = x[triangle.Index1];
            var y1 = y[triangle.Index1];

            var x2 = x[triangle.Index2];
            var y2 = y[triangle.Index2];

            var x3 = x[triangle.Index3];
            var y3 = y[triangle.Index3];

            // This is twice the signed area of the triangle; its sign follows the vertex order,
            // which the centre formulas divide out.
            var determinate = 2 * ( x1 * (y2 - y3) + x2 * (y3 - y1) + x3 * (y1 - y2) );

            // If area is very small then set centre to remote location

            const double small = 1E-10;
            // Near-collinear triangles would divide by almost zero and give huge, unstable
            // circumcircles, so they get sentinel values instead.
            if ( Math.Abs(determinate) < small )
            {
                triangle.CircumCenterX = float.MaxValue;
                triangle.CircumCenterY = float.MaxValue;
                triangle.CircumRadiusSquared = float.MaxValue;
            }
            else
            {
                var x12 = x1 * x1 + y1 * y1;
                var x22 = x2 * x2 + y2 * y2;
                var x32 = x3 * x3 + y3 * y3;

                triangle.CircumCenterX = ( x12 * (y2 - y3) + x22 * (y3 - y1) + x32 * (y1 - y2) ) / determinate;
                triangle.CircumCenterY = ( x12 * (x3 - x2) + x22 * (x1 - x3) + x32 * (x2 - x1) ) / determinate;

                var radiusVectorX = triangle.CircumCenterX - x1;
                var radiusVectorY = triangle.CircumCenterY - y1;
                // The radius is measured to the first vertex; all three are equidistant from the
                // centre up to float rounding.
                triangle.CircumRadiusSquared = radiusVectorX * radiusVectorX + radiusVectorY * radiusVectorY;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        private static bool IsPointInCircumcircle(Triangle triangle, float px, float py)
        {
            // A degenerate triangle marked with MaxValue never reports a point inside its
            // circumcircle, so it is never split by the insertion loop.
            if ( triangle.CircumRadiusSquared == float.MaxValue )
            {
                return false;
            }

            var dx = px - triangle.CircumCenterX;
            var dy = py - triangle.CircumCenterY;
            return ( dx * dx + dy * dy ) < triangle.CircumRadiusSquared;
        }

        // Triangles built by the Bowyer-Watson algorithm span the samples' convex hull, so separate groups of samples
        // also get long triangles bridging the gaps between them.
        private const float DelaunayMaxEdgeLengthFactor = 1.7f;

        /// <summary>
        /// Estimates the spacing between neighbouring samples from the lengths of the triangulation edges
        /// </summary>
        /// <param name="x">Sample x coordinates</param>
        /// <param name="y">Sample y coordinates</param>
        /// <param name="triangles">Triangulated samples</param>
        /// <returns>Spacing between neighbouring samples</returns>
        private static float EstimateSampleSpacingFromEdges(float[] x, float[] y, List<Triangle> triangles)
        {
            // The median of the non-degenerate edge lengths is taken as the spacing.
            var squaredLengths = new List<float>(triangles.Count * 3);

            void AddEdge(int indexA, int indexB)
            {
                var dx = x[indexA] - x[indexB];
                var dy = y[indexA] - y[indexB];
                var squaredLength = dx * dx + dy * dy;
                // Edges between coincident or near-coincident samples are skipped so duplicates do
                // not pull the median spacing towards zero.
                if (squaredLength > 1E-8f)
                {
                    squaredLengths.Add(squaredLength);
                }
            }

            foreach (var triangle in triangles)
            {
                AddEdge(triangle.Index1, triangle.Index2);
                AddEdge(triangle.Index2, triangle.Index3);
                AddEdge(triangle.Index3, triangle.Index1);
            }

            // With no usable edge the spacing falls back to 1 so the derived thresholds stay
            // positive.
            if (squaredLengths.Count == 0)
            {
                return 1f;
            }

            squaredLengths.Sort();
            // The upper median of the squared lengths is used; the square root keeps the order, so
            // it is also the median length. For squared lengths 1, 4, 9, 16 index 2 is chosen and
            // the spacing is 3.
            return (float)Math.Sqrt(squaredLengths[squaredLengths.Count / 2]);
        }

        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        private static bool TriangleHasEdgeLongerThan(float[] x, float[] y, Triangle triangle, float maxEdgeLengthSquared)
        {
            float SquaredDistance(float[] x, float[] y, int indexA, int indexB)
            {
                var dx = x[indexA] - x[indexB];
                var dy = y[indexA] - y[indexB];
                return dx * dx + dy * dy;
            }

            // Squared lengths are compared so no square root is needed per edge.
            return SquaredDistance(x, y, triangle.Index1, triangle.Index2) > maxEdgeLengthSquared
                || SquaredDistance(x, y, triangle.Index2, triangle.Index3) > maxEdgeLengthSquared
                || SquaredDistance(x, y, triangle.Index3, triangle.Index1) > maxEdgeLengthSquared;
        }

        /// <summary>
        /// Triangulates the points and removes triangles spanning more than <see cref="DelaunayMaxEdgeLengthFactor"/> sample spacings, so disconnected
        /// groups of samples - e.g. separate buildings - come out untriangulated instead of bridged by long triangles.
        /// </summary>
        public static List<int> DelaunayTriangulation2D(IList<XYZ> points, bool makeSureWindingIsConsistent)
        {
            return DelaunayTriangulation2D(points, makeSureWindingIsConsistent, out _);
        }

        /// <summary>
        /// Triangulates the points and removes triangles spanning more than <see cref="DelaunayMaxEdgeLengthFactor"/> sample spacings, so disconnected
        /// groups of samples - e.g. separate buildings - come out untriangulated instead of bridged by long triangles.
        /// </summary>
        public static List<int> DelaunayTriangulation2D(IList<XYZ> points, bool makeSureWindingIsConsistent, out float sampleSpacing)
        {
            sampleSpacing = 0f;

            // Fewer than three points cannot form a triangle; the spacing stays 0 in that case.
            if (points == null || points.Count < 3)
            {
                return new List<int>();
            }

            var numPoints = points.Count;

            // Create arrays for better memory access pattern
            var pointsX = new float[numPoints + 3]; // Extra space for super-triangle
            var pointsY = new float[numPoints + 3];

            // Find bounding box
            float minX = float.MaxValue, minY = float.MaxValue;
            float maxX = float.MinValue, maxY = float.MinValue;

            // Copy all vertices and find the bounding box
            for (var i = 0; i < numPoints; i++)
            {
                // Coordinates are narrowed to float, so very large model coordinates lose
                // precision in the triangulation.
                var x = (float)points[i].X;
                var y = (float)points[i].Y;

                pointsX[i] = x;
                pointsY[i] = y;

                // Update the bounding box
                minX = x < minX ? x : minX;
                minY = y < minY ? y : minY;
                maxX = x > maxX ? x : maxX;
                maxY = y > maxY ? y : maxY;
            }

            // Create super triangle that completely contains all points
            var dx = maxX - minX;
            var dy = maxY - minY;
            // The super triangle extends well beyond the bounding box so that every sample falls
            // strictly inside it. If all points coincide, dx and dy are zero and the super
            // triangle collapses.
            var deltaMax = Math.Max(dx, dy) * 2;

            // Super triangle vertices
            pointsX[numPoints] = minX - deltaMax;
            pointsY[numPoints] = minY - deltaMax;

            pointsX[numPoints + 1] = maxX + deltaMax;
            pointsY[numPoints + 1] = minY - deltaMax;

            pointsX[numPoints + 2] = minX + dx / 2;
            pointsY[numPoints + 2] = maxY + deltaMax;

            // Create initial triangle list with pre-allocated capacity
            // (an estimate of 2x number of points to not allocate too much memory)
            List<Triangle> triangles = new List<Triangle>(numPoints * 2);

            // Add super triangle to triangle list
            var superTriangle = new Triangle()
            {
                Index1 = numPoints,
                Index2 = numPoints + 1,
                Index3 = numPoints + 2
            };
            CalculateCircumcircle(superTriangle, pointsX, pointsY);
            triangles.Add(superTriangle);

            // Buffers that are cleared at each iteration and refilled instead of being reallocated
            var badTriangles = new List<Triangle>(numPoints / 4);
            var badTrianglesLookup = new HashSet<Triangle>(numPoints / 4);
            var polygonEdges = new HashSet<Edge>(numPoints);
            var orderedPolygonEdges = new List<Edge>(numPoints / 2);

            // Process each vertex
            for (var i = 0; i < numPoints; i++)
            {
                var px = pointsX[i];
                var py = pointsY[i];

                badTriangles.Clear();
                badTrianglesLookup.Clear();

                // Find triangles whose circumcircle contains the current point
                for (var t = 0; t < triangles.Count; t++)
                {
                    if (IsPointInCircumcircle(triangles[t], px, py))
                    {
                        badTriangles.Add(triangles[t]);
                        badTrianglesLookup.Add(triangles[t]);
                    }
                }

                // Find boundary edges of bad triangles (edges that belong to only one bad triangle)
                polygonEdges.Clear();
                orderedPolygonEdges.Clear();

                // Collect edges from bad triangles
                foreach (var badTriangle in badTriangles)
                {
                    var edge1 = new Edge(badTriangle.Index1, badTriangle.Index2);
                    var edge2 = new Edge(badTriangle.Index2, badTriangle.Index3);
                    var edge3 = new Edge(badTriangle.Index3, badTriangle.Index1);

                    // For each edge, toggle its presence in the hash set
                    if (!polygonEdges.Remove(edge1))
                    {
                        polygonEdges.Add(edge1);
                    }

                    if (!polygonEdges.Remove(edge2))
                    {
                        polygonEdges.Add(edge2);
                    }

                    if (!polygonEdges.Remove(edge3))
                    {
                        polygonEdges.Add(edge3);
                    }
                }

                // Copy remaining edges
                orderedPolygonEdges.AddRange(polygonEdges);

                // Remove bad triangles
                triangles.RemoveAll(badTrianglesLookup.Contains);

                // Create new triangles from boundary edges to the current point
                foreach (var edge in orderedPolygonEdges)
                {
                    var newTriangle = new Triangle()
                    {
                        Index1 = edge.Index1,
                        Index2 = edge.Index2,
                        Index3 = i
                    };
                    // Every new triangle needs its circumcircle before the next point is tested
                    // against it.
                    CalculateCircumcircle(newTriangle, pointsX, pointsY);
                    triangles.Add(newTriangle);
                }
            }

            // Remove triangles that use vertices from the super triangle
            triangles.RemoveAll(t => t.ContainsVertex(numPoints) || t.ContainsVertex(numPoints + 1) || t.ContainsVertex(numPoints + 2));

            sampleSpacing = EstimateSampleSpacingFromEdges(pointsX, pointsY, triangles);

            // Remove the long triangles bridging the gaps between sample groups, unless that would remove all of them.
            var maxEdgeLength = sampleSpacing * DelaunayMaxEdgeLengthFactor;
            var maxEdgeLengthSquared = maxEdgeLength * maxEdgeLength;

            var keptTriangles = triangles.FindAll(t => !TriangleHasEdgeLongerThan(pointsX, pointsY, t, maxEdgeLengthSquared));
            // If every triangle is longer than the threshold the unfiltered set is kept, so a
            // sparse sample set never yields an empty mesh.
            if (keptTriangles.Count > 0)
            {
                triangles = keptTriangles;
            }

            var indexBuffer = new List<int>(triangles.Count * 3);

            foreach (var triangle in triangles)
            {
                if (makeSureWindingIsConsistent)
                {
                    // Check winding direction - Calculate the cross product to determine orientation

                    var p0 = points[triangle.Index1];
                    var a = points[triangle.Index2] - points[triangle.Index1];
                    var b = points[triangle.Index3] - points[triangle.Index1];

                    // If the Z component of the cross product is positive, the triangle is already wound counter-clockwise
                    // If negative, then clockwise and we need to swap vertices by two of three indices

                    var crossProduct = a.CrossProduct(b);
                    // Only the sign of the z component matters; a zero-area triangle falls to the
                    // else branch and is reversed.
                    if (crossProduct.DotProduct(XYZ.BasisZ) > 0)
                    {
                        // Already counter-clockwise
                        indexBuffer.Add(triangle.Index1);
                        indexBuffer.Add(triangle.Index2);
                        indexBuffer.Add(triangle.Index3);
                    }
                    else
                    {
                        // Clockwise - reverse winding, swap two vertices to CCW
                        indexBuffer.Add(triangle.Index1);
                        indexBuffer.Add(triangle.Index3);
                        indexBuffer.Add(triangle.Index2);
                    }
                }
                else
                {
                    indexBuffer.Add(triangle.Index1);
                    indexBuffer.Add(triangle.Index2);
                    indexBuffer.Add(triangle.Index3);
                }
            }

            return indexBuffer;
        }

        // Weight of the step towards the mean of the two neighbouring outline vertices.
        private const double MeshBoundarySmoothingWeight = 0.5;

        // Vectors shorter than this are treated as having no direction.
        private const double MinimumNormalLength = 1e-9;

        // Distance, in sample spacings, an outline vertex is moved outward when no blocking face is found.
        private const double MeshBoundaryOutwardOffsetFactor = 2.0 / 3.0;

        // Distance, in sample spacings, searched ahead for a blocking face.
        private const double MeshBoundaryBlockingGeometrySearchFactor = 2.0;

        // Distance, in sample spacings, a vertex is moved past a blocking face.
        private const double MeshBoundaryBlockingGeometryOvershootFactor = 0.05;

        private struct OutlineVertex
        {
            public int EdgeCount;
            public int FirstNeighbour;
            public int SecondNeighbour;

            // Accumulated outward direction; the sum of the incident boundary edges' outward normals.
            public XYZ Outward;
        }

        /// <summary>
        /// Smooths the triangulation's boundary contour, then pushes it outward along its normal, stopping just past the nearest blocking face.
        /// </summary>
        /// <remarks>
        /// Vertices outside the frozen prefix and suffix are smoothed and moved outward; in the frozen prefix and suffix only the ends
        /// of each run of neighbouring samples slide away from the run. Triangles whose orientation the move flips are removed.
        /// </remarks>
        /// <param name="blockingGeometryLines">
        /// Face lines of the neighbouring geometry. A vertex whose direction of travel meets one of them within the search distance is moved
        /// just past that face; otherwise it is moved by a fixed fraction of the sample spacing.
        /// </param>
        public static void SmoothAndExpandMeshBoundary2D(IList<XYZ> points, List<int> indexBuffer, float sampleSpacing,
            int frozenPrefixCount, int frozenSuffixCount, Geometry.BlockingGeometryLines2D blockingGeometryLines = null)
        {
            if (points == null || indexBuffer == null || indexBuffer.Count < 3)
            {
                return;
            }

            // A triangulation edge shared by two triangles is internal, an unmatched one lies on the (possibly holed) boundary.
            // Each boundary edge keeps the opposite vertex of its triangle to tell the inner side from the outer one.
            var directedEdges = new Dictionary<Edge, int>(indexBuffer.Count / 2);
            // Edges are keyed without direction, so a second occurrence of the same vertex pair
            // removes the first; an edge that appears an odd number of times stays as boundary.
            // Each remaining edge maps to the third vertex of the triangle it came from.
            for (var i = 0; i + 2 < indexBuffer.Count; i += 3)
            {
                for (var j = 0; j < 3; j++)
                {
                    var forward = new Edge(indexBuffer[i + j], indexBuffer[i + (j + 1) % 3]);
                    if (!directedEdges.Remove(forward))
                    {
                        directedEdges.Add(forward, indexBuffer[i + (j + 2) % 3]);
                    }
                }
            }

            var numPoints = points.Count;
            var outline = new OutlineVertex[numPoints];

            void LinkOutlineNeighbour(int vertex, int neighbour, XYZ outward)
            {
                ref var entry = ref outline[vertex];
                // The first incident boundary edge fills FirstNeighbour and every later one
                // overwrites SecondNeighbour; only vertices with exactly two boundary edges are
                // treated as simple outline vertices below.
                if (entry.EdgeCount++ == 0)
                {
                    entry.FirstNeighbour = neighbour;
                }
                else
                {
                    entry.SecondNeighbour = neighbour;
                }

                // Outward starts as null in a fresh struct, so the first normal is taken as is
                // rather than added to null.
                entry.Outward = entry.Outward == null ? outward : entry.Outward + outward;
            }

            foreach (var edgeWithOuterPoint in directedEdges)
            {
                var edge = edgeWithOuterPoint.Key;
                var outerPointIndex = edgeWithOuterPoint.Value;

                var edgeVector = points[edge.Index2] - points[edge.Index1];

                // Perpendicular to the edge, flipped to point away from the opposite vertex of its triangle
                var outwardNormal = new XYZ(edgeVector.Y, -edgeVector.X, 0);
                // The normal is negated when it points towards the triangle's opposite vertex, so
                // after this it points away from the mesh interior for that boundary edge.
                if (outwardNormal.DotProduct(points[outerPointIndex] - points[edge.Index1]) > 0)
                {
                    outwardNormal = outwardNormal.Negate();
                }

                // Degenerate edges contribute a zero vector instead of a normalised NaN, so they
                // do not spoil the accumulated outward direction.
                outwardNormal = outwardNormal.GetLength() > MinimumNormalLength ? outwardNormal.Normalize() : XYZ.Zero;

                LinkOutlineNeighbour(edge.Index1, edge.Index2, outwardNormal);
                LinkOutlineNeighbour(edge.Index2, edge.Index1, outwardNormal);
            }

            var outwardOffset = sampleSpacing * MeshBoundaryOutwardOffsetFactor;
            var searchDistance = sampleSpacing * MeshBoundaryBlockingGeometrySearchFactor;

            // Distance kept past a blocking face.
            var overshoot = sampleSpacing * MeshBoundaryBlockingGeometryOvershootFactor;

            double TravelDistance(XYZ from, XYZ unitDirection)
            {
                if (blockingGeometryLines != null
                    && blockingGeometryLines.TryFindBlockingFaceAhead(from.X, from.Y, unitDirection.X, unitDirection.Y, searchDistance, out var extension))
                {
                    // The vertex ends a small overshoot beyond the face so the mesh overlaps the
                    // blocking geometry slightly instead of stopping short of it.
                    return extension + overshoot;
                }

                // With a sample spacing of 3 this is an outward move of 2 when no face is found.
                return outwardOffset;
            }

            // Only the vertices between the frozen prefix and suffix are smoothed and moved outward.
            var frozenPrefix = Math.Clamp(frozenPrefixCount, 0, numPoints);
            var frozenSuffix = Math.Clamp(numPoints - frozenSuffixCount, frozenPrefix, numPoints);
            // New positions are collected and applied only after all are computed, so smoothing of
            // one vertex always reads its neighbours' old positions.
            List<(int index, XYZ position)> moved = new();

            for (var i = frozenPrefix; i < frozenSuffix; i++)
            {
                // Interior vertices (no boundary edges) and pinch vertices where several boundary
                // loops meet (more than two edges) are left where they are.
                if (outline[i].EdgeCount != 2)
                {
                    continue;
                }

                var oldPoint = points[i];
                var meanOfNeighbours = (points[outline[i].FirstNeighbour] + points[outline[i].SecondNeighbour]) / 2;
                // With a weight of 0.5 the vertex moves halfway to the midpoint of its two
                // neighbours; for example old (0,0) and neighbours (2,0) and (0,2) give a midpoint
                // (1,1) and a new point (0.5,0.5).
                var newPoint = oldPoint + (meanOfNeighbours - oldPoint) * MeshBoundarySmoothingWeight;
                var outward = outline[i].Outward;
                // Opposing normals at a sharp spike can cancel to nearly zero, in which case only
                // the smoothing step is applied.
                if (outward != null && outward.GetLength() > MinimumNormalLength)
                {
                    var unitOut = outward.Normalize();
                    // Travel is measured from the unsmoothed position, so the blocking-face search
                    // starts at the vertex's original location even though the offset is added to
                    // the smoothed point.
                    newPoint += unitOut * TravelDistance(oldPoint, unitOut);
                }

                moved.Add((i, newPoint));
            }

            var sampleGapThreshold = sampleSpacing * DelaunayMaxEdgeLengthFactor;

            // Slides a run's end sample away from its neighbour along the run.
            void SlideRunEnd(int vertex, int neighbourAlongRun)
            {
                var awayFromRun = points[vertex] - points[neighbourAlongRun];
                if (awayFromRun.GetLength() <= MinimumNormalLength)
                {
                    return;
                }

                var unitAway = awayFromRun.Normalize();
                moved.Add((vertex, points[vertex] + unitAway * TravelDistance(points[vertex], unitAway)));
            }

            void SlideRowRunEnds(int rowStart, int rowEnd)
            {
                var runStart = rowStart;
                while (runStart < rowEnd)
                {
                    var runEnd = runStart;
                    // Consecutive indices within a frozen block form one run while each step
                    // between them is at most the gap threshold used for triangle removal; a
                    // larger step starts a new run.
                    while (runEnd + 1 < rowEnd && points[runEnd + 1].DistanceTo(points[runEnd]) <= sampleGapThreshold)
                    {
                        runEnd++;
                    }

                    // A single isolated sample has no direction along a run and is not moved.
                    if (runEnd > runStart)
                    {
                        SlideRunEnd(runStart, runStart + 1);
                        SlideRunEnd(runEnd, runEnd - 1);
                    }

                    runStart = runEnd + 1;
                }
            }

            SlideRowRunEnds(0, frozenPrefix);
            SlideRowRunEnds(frozenSuffix, numPoints);

            // Winding of every triangle before the move, to tell the ones the move turns over afterwards.
            var triangleCount = indexBuffer.Count / 3;
            // Windings are recorded before any point is written back, since the comparison after
            // the move needs the original orientation.
            var windingBefore = new double[triangleCount];
            for (var t = 0; t < triangleCount; t++)
            {
                windingBefore[t] = TwiceSignedArea2D(points, indexBuffer, t);
            }

            foreach (var (index, position) in moved)
            {
                points[index] = position;
            }

            // Moving boundary vertices outward can fold a triangle over, and those folded
            // triangles are removed rather than rendered inside out.
            DropTurnedTriangles(points, indexBuffer, windingBefore);
        }

        private static double TwiceSignedArea2D(IList<XYZ> points, List<int> indexBuffer, int triangle)
        {
            var a = points[indexBuffer[triangle * 3]];
            var b = points[indexBuffer[triangle * 3 + 1]];
            var c = points[indexBuffer[triangle * 3 + 2]];
            // This is the z component of (b - a) x (c - a): positive for counter-clockwise
            // triangles in the XY plane, negative for clockwise, zero for collinear points.
            return (b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y);
        }

        /// <summary>
        /// Removes the triangles whose orientation the point move flipped.
        /// </summary>
        private static void DropTurnedTriangles(IList<XYZ> points, List<int> indexBuffer, double[] windingBefore)
        {
            var kept = 0;
            for (var t = 0; t < windingBefore.Length; t++)
            {
                // A triangle is dropped only when its signed area changes sign; a triangle whose
                // area becomes exactly zero gives a product of zero and is kept.
                if (windingBefore[t] * TwiceSignedArea2D(points, indexBuffer, t) < 0)
                {
                    continue;
                }

                // Kept triangles are compacted in place towards the front in their original order,
                // then the tail is cut off in one call.
                indexBuffer[kept * 3] = indexBuffer[t * 3];
                indexBuffer[kept * 3 + 1] = indexBuffer[t * 3 + 1];
                indexBuffer[kept * 3 + 2] = indexBuffer[t * 3 + 2];
                kept++;
            }

            indexBuffer.RemoveRange(kept * 3, indexBuffer.Count - kept * 3);
        }

        public static ColorData DefaultColorData()
        {
            ColorData colorData = new ColorData();
            colorData.Colors = new[]
            {
                new Color(0xE0, 0xED, 0xF6),
                new Color(0xB8, 0xD3, 0xF3),
                new Color(0x9A, 0xC2, 0xF1),
                new Color(0x7A, 0xB0, 0xF0),
                new Color(0x3E, 0x8D, 0xED),
                new Color(0x01, 0x6B, 0xEA),
                new Color(0x3A, 0x4E, 0xDC),
                new Color(0x73, 0x32, 0xCE),
                new Color(0x91, 0x24, 0xC7),
                new Color(0xAE, 0x16, 0xC0),
                new Color(0xD9, 0x00, 0xB5)
            };

            // Each colour starts at the matching limit; the eleven defaults cover values 0 to 10
            // in steps of 1.
            colorData.LowerLimits = new[]
            {
                0.0,
                1.0,
                2.0,
                3.0,
                4.0,
                5.0,
                6.0,
                7.0,
                8.0,
                9.0,
                10.0
            };

            colorData.Interpolation = ColorData.InterpolationTypes.Linear;

            return colorData;
        }

        public class ColorData
        {
            public enum InterpolationTypes
            {
                Linear = 0,
                Nearest = 1
            }

            public Color[] Colors;
            public double[] LowerLimits;
            public InterpolationTypes Interpolation;
        }

        private class FormaColorData
        {
            public IList<string> colors { get; set; } = new List<string>();
            public IList<double> lowerLimits { get; set; } = new List<double>();
            public string interpolationScheme { get; set; } = "linear";
        }

        public static ColorData ColorDataFromString(string input)
        {
            try
            {
                var colorData = JsonSerializer.Deserialize<FormaColorData>(input);
                // A missing or mismatched legend throws here and is caught below, returning the
                // default legend.
                if (colorData.lowerLimits.Count < colorData.colors.Count || colorData.colors.Count < 1
                                                                         || colorData.lowerLimits.Count < 1)
                {
                    throw new Exception("invalid color data");
                }

                var resultColors = new Color[colorData.colors.Count];
                for (var i = 0; i < colorData.colors.Count; i++)
                {
                    resultColors[i] = new Color(
                        BinaryPrimitives.ReverseEndianness(Convert.ToUInt32(colorData.colors[i].Substring(1), 16)) >> 8);
                }

                var resultLowerLimits = new double[colorData.colors.Count];

                // Only as many limits as colours are copied; extra lower limits in the input are
                // ignored.
                for (var i = 0; i < colorData.colors.Count; i++)
                {
                    resultLowerLimits[i] = colorData.lowerLimits[i];
                }

                var interpolation = ColorData.InterpolationTypes.Linear;
                // Any scheme other than exactly "nearest", including a different letter case, is
                // treated as linear.
                if ( colorData.interpolationScheme != null && colorData.interpolationScheme.Equals("nearest") )
                {
                    interpolation = ColorData.InterpolationTypes.Nearest;
                }

                return new ColorData()
                {
                    Colors = resultColors, LowerLimits = resultLowerLimits, Interpolation = interpolation
                };
            }
            catch
            {
                return DefaultColorData();
            }
        }

        public static bool IsDocumentValid(Document doc)
        {
            if (doc == null)
            {
                return false;
            }

            if (doc.IsFamilyDocument
                || BrowserUtility.IsInSketchMode(doc)
                || BrowserUtility.IsInEditMode(doc)
                || BrowserUtility.IsInGroupEditMode(doc)
                || BrowserUtility.IsInAssemblyEditMode(doc)
                || BrowserUtility.IsInStairsEditMode(doc)
                || BrowserUtility.AnyActiveCommandRunning())
            {
                return false;
            }

            return true;
        }

        public static bool ShouldDisableMicroApp(Document doc)
        {
            // A modifiable document is one with an open transaction, so the panel is disabled
            // while the model is being changed.
            return doc.IsFamilyDocument
                || doc.IsReadOnly
                || doc.IsModifiable
                || IsDocumentValid(doc) == false;
        }

        internal static bool EnableJSLogging()
        {
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableFormaAnalysisJSLogging"))
            {
                return true;
            }

            return false;
        }

        internal static bool EnablPerfAnalysis()
        {
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableFormaAnalysisPerf"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a transform that raises the geometry 1.5m, rotates it by the project angle and converts meters to internal units
        /// Shifting upwards is done to have more separation between existing geometry in the document and source geometry in the link
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        internal static Transform TransformFormaToRevit(Document document)
        {
            var angle = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
            var lengthScale = UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Meters);
            // Transforms compose right to left: points are scaled from metres to internal units
            // first, then rotated about Z by the negated project angle, then lifted by 1.5 along Z
            // in internal units.
            var transform = Transform.CreateTranslation(XYZ.BasisZ * 1.5) * Transform.CreateRotation(XYZ.BasisZ, -angle) *
                Transform.Identity.ScaleBasis(lengthScale);
            return transform;
        }

        /// <summary>
        /// Check if the given link contain service ID. If it does then it comes from Forma, otherwise it comes from local CAD 
        /// </summary>
        /// <param name="document"> The Revit Document </param>
        /// <param name="revitLinkInstance">The Revit Link Instance </param>
        /// <returns>Returns true if the link comes from Forma </returns>
        internal static bool IsLinkFromScenario(Document document, RevitLinkInstance revitLinkInstance)
        {
            var typeId = revitLinkInstance.GetTypeId();
            if (typeId == ElementId.InvalidElementId)
            {
                return false;
            }

            var linkType = document.GetElement(typeId) as RevitLinkType;
            if (linkType is null)
            {
                return false;
            }

            var externalResource = linkType.GetExternalResourceReference(BuiltInExternalResourceTypes.RevitLink);
            if (externalResource == null)
            {
                return false;
            }

            var refInformation = externalResource.GetReferenceInformation();
            if (refInformation == null)
            {
                return false;
            }

            // Only the presence of the key is checked; its value is not used.
            if (refInformation.TryGetValue("ScenarioModelId", out string? fileId))
            {
                return true;
            }

            return false;
        }

        internal static string GetScenarioId(Document document)
        {
            var connectedUi = Application.UIApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            if (connectedUi == null)
            {
                return string.Empty;
            }

            var activeScenario = connectedUi.GetActiveScenario(document);
            if (activeScenario == null)
            {
                return string.Empty;
            }

            // An active scenario without a file URN is treated as having no scenario and an empty
            // string is returned.
            if (String.IsNullOrEmpty(activeScenario.ScenarioFileUrn))
            {
                return string.Empty;
            }

            return activeScenario.ScenarioId;
        }
    }
}
