/*
 * Turns data points and direction data points into grid line locations, then cuts lines through
 * those locations to the plan extent of some geometry. ComputeClustersLocations sets global
 * tolerances on GridLineCluster and feeds every point into one clusterer on the XY plane. It runs
 * direction clustering first, then line clustering once per direction result, and turns each
 * cluster's line coefficients into a plane paired with the ids of its data points.
 * ComputeLinesInElementsBoundaries takes such planes and clips each to an enlarged rectangle
 * around the geometry, giving one segment per plane that crosses it at two distinct points. Both
 * methods check for a user abort on each loop pass and update a status window message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

using Dynamo.Graph.Nodes;

using RevitExtensionsTeltaLia;

using RevitServices.Persistence;
using RevitServices.Transactions;

using RevitNodes = Revit.Elements;
using RevitUtilities.Utilities;
using RevitUtilities.Autohide;
using RevitUtilities.Enums;
using RevitUtilities.Utilities.Section;

using AnalyticalAutomation.Properties;
using AnalyticalAutomation.InPlanAlignment;

using View = Autodesk.Revit.DB.View;
using Level = Autodesk.Revit.DB.Level;
using GridLine = Autodesk.Revit.DB.Grid;

using Point = Autodesk.DesignScript.Geometry.Point;
using Vector = Autodesk.DesignScript.Geometry.Vector;
using Line = Autodesk.DesignScript.Geometry.Line;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Geometry = Autodesk.DesignScript.Geometry.Geometry;
using BoundingBox = Autodesk.DesignScript.Geometry.BoundingBox;
using Autodesk.DesignScript.Geometry;
using ClipperLib;
using Revit.GeometryConversion;
using Autodesk.DesignScript.Runtime;
using System.Reflection.Metadata;
using System.Runtime.Intrinsics.Arm;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    public static class KMeansClustering
    {
        #region Public Methods

        /// <summary>
        /// Compute grid lines clusters given a set of data points.
        /// </summary>
        /// <param name="dataPoints">The input data points.</param>
        /// <param name="dirDataPoints">The input dir data points.</param>
        /// <param name="factorForClustersDistance">The factor for clusters distance relative to input data points.</param>
        /// <param name="factorForAngleDeviation">The factor for vector forms angle deviation.</param>
        [MultiReturn(new[] { "Reference Planes", "Ids" })]
        [IsVisibleInDynamoLibrary(true)]
        [NodeCategory("KMeansClustering")]
        [NodeName("Compute Clusters Locations")]
        public static Dictionary<string, object> ComputeClustersLocations(List<DataPoint> dataPoints, List<DirDataPoint> dirDataPoints, double factorForClustersDistance, double factorForAngleDeviation)
        {
            // The returned timer value is handed to TracingEnd just before the final return.
            var oTime = RevitShared.TracingStart();
            // Released API objects are purged both before and after the clustering work.
            RevitShared.Document.Application.PurgeReleasedAPIObjects();
            Extensions.UpdateStatusWindowMessage(Resources.R178);

            // Setup global tolerances
            GridLineCluster.ComputeTolerances(factorForClustersDistance, factorForAngleDeviation);

            #region Output

            // Instance the output
            var outputDictionary = new Dictionary<Plane, List<long>>();
            // Both point lists must be non-empty; otherwise two empty collections are returned
            // rather than null, so the node's outputs stay valid.
            if (dataPoints == null || !dataPoints.Any() || dirDataPoints == null || !dirDataPoints.Any())
            {
                return new Dictionary<string, object>()
                {
                    { "Reference Planes", outputDictionary.Keys },
                    { "Ids", outputDictionary.Values }
                };
            }

            #endregion

            #region Main

            var clusterer = new GridLineCluster(Plane.XY());

            // Set data points
            foreach (var dataPoint in dataPoints)
            {
                clusterer.AddNewDataPoint(dataPoint);
            }

            // Set dir data points
            foreach (var dirDataPoint in dirDataPoints)
            {
                clusterer.AddNewDirDataPoint(dirDataPoint);
            }

            // Each result of direction clustering is clustered into lines on its own; a null
            // line-clustering result adds nothing.
            var acuteAnglePairs = clusterer.RunGridLineDirClustering();
            foreach (var dirPair in acuteAnglePairs)
            {
                // The abort check runs once per direction result and throws, so planes already
                // gathered are discarded.
                if (Extensions.IsOperationAborted())
                    throw new OperationCanceledException();

                var acuteClusters = clusterer.RunGridLineClustering(dirPair);
                if (acuteClusters != null)
                {
                    // The loop index is also the key into DataPointDistribution, linking a cluster
                    // to its data point ids.
                    for (int counter = 0; counter < acuteClusters.Clusters.Count(); counter++)
                    {
                        var cluster = acuteClusters.Clusters[counter];
                        var ids = new List<long>();

                        // Determine cluster line
                        var (a, b, c) = cluster.ClusterLocation.LineCoefficients;
                        // The coefficients describe the line a·x + b·y + c = 0 in plan.
                        var direction = Utils.GetVectorFromLine(cluster.ClusterLocation.LineCoefficients);
                        // Crossing the line direction with Z gives a horizontal normal, so the
                        // plane stands upright and contains the cluster line.
                        var normal = direction.Cross(Vector.ZAxis());
                        // The origin is where the line meets an axis: with b near zero (within
                        // 0.001) the line is x = −c/a, e.g. a=1, c=−4 gives (4, 0); otherwise the
                        // y-intercept is used, e.g. b=2, c=−6 gives (0, 3).
                        var px = Utils.AlmostEqual(b, 0, 0.001) ? -c / a : 0.0;
                        var py = Utils.AlmostEqual(b, 0, 0.001) ? 0.0 : -c / b;
                        var plane = Plane.ByOriginNormal(Point.ByCoordinates(px, py), normal);

                        // A cluster without an entry in the distribution produces no plane at all.
                        if (acuteClusters.DataPointDistribution.ContainsKey(counter))
                        {                            
                            ids.AddRange(acuteClusters.DataPointDistribution[counter]);
                            outputDictionary.Add(plane, ids);
                        }
                    }
                }
            }

            #endregion

            // Return the outputs.
            RevitShared.Document.Application.PurgeReleasedAPIObjects();
            RevitShared.TracingEnd(oTime);

            #region Output

            // Keys and Values of one dictionary enumerate in the same order, so the i-th plane
            // matches the i-th id list.
            return new Dictionary<string, object>()
            {
                { "Reference Planes", outputDictionary.Keys },
                { "Ids", outputDictionary.Values }
            };

            #endregion
        }

        /// <summary>
        /// Clips each plane's horizontal trace to a rectangle around the geometry's plan extent and
        /// returns the resulting segments.
        /// </summary>
        public static List<Line> ComputeLinesInElementsBoundaries(List<Geometry> geometry, List<Plane> planes)
        {
            var outputSegments = new List<Line>();

            // Update status window.
            Extensions.UpdateStatusWindowMessage(Resources.R179);

            // An empty list is returned when no bounding box can be built from the geometry.
            var geometryBbox = BoundingBox.ByGeometry(geometry);
            if (geometryBbox == null)
                return outputSegments;

            var bbxReference = geometryBbox.ToRevitType();
            // The offset is 10% of the box's plan diagonal; a box spanning 10 by 20 has a diagonal
            // of about 22.36, so the rectangle grows by about 2.24 on each side.
            var extensionOffset = bbxReference.Max.DistanceTo(new XYZ(bbxReference.Min.X, bbxReference.Min.Y, bbxReference.Max.Z));
            extensionOffset *= 0.1;
            // The rectangle is flattened to Z = 0, so a plane's line meets its edges only when the
            // plane origin also lies at Z = 0, as the origins built in ComputeClustersLocations
            // do.
            var minPointBBx = new XYZ(bbxReference.Min.X - extensionOffset, bbxReference.Min.Y - extensionOffset, 0);
            var maxPointBBx = new XYZ(bbxReference.Max.X + extensionOffset, bbxReference.Max.Y + extensionOffset, 0);

            var lines2d = new List<Autodesk.Revit.DB.Line>();
            // The four edges run left, top, right, bottom, closing the rectangle.
            lines2d.Add(Autodesk.Revit.DB.Line.CreateBound(minPointBBx, new XYZ(minPointBBx.X, maxPointBBx.Y, 0)));
            lines2d.Add(Autodesk.Revit.DB.Line.CreateBound(new XYZ(minPointBBx.X, maxPointBBx.Y, 0), maxPointBBx));
            lines2d.Add(Autodesk.Revit.DB.Line.CreateBound(maxPointBBx, new XYZ(maxPointBBx.X, minPointBBx.Y, 0)));
            lines2d.Add(Autodesk.Revit.DB.Line.CreateBound(new XYZ(maxPointBBx.X, minPointBBx.Y, 0), minPointBBx));

            foreach (var plane in planes)
            {
                if (Extensions.IsOperationAborted())
                    throw new OperationCanceledException();

                var xyzOrigin = plane.Origin.ToRevitType();
                var xyzNormal = plane.Normal.ToRevitType();
                // The normal crossed with Z gives the direction of the plane's trace in plan.
                var xyzDirection = xyzNormal.CrossProduct(XYZ.BasisZ);
                var lineDirection = Autodesk.Revit.DB.Line.CreateUnbound(xyzOrigin, xyzDirection);

                // The counter counts edges with overlaps, and the points array keeps at most the
                // first two hits.
                var counter = 0;
                var points = new XYZ[2];
                foreach (var line in lines2d)
                {
                    var result = line.Intersect(lineDirection, CurveIntersectResultOption.Detailed);
                    if (result != null)
                    {
                        if (result.GetOverlaps().Count > 0)
                        {
                            var listOfIntersectionPoints = result.GetOverlaps().Where(x => x.Type == CurveOverlapPointType.Point).Select(y => y.Point);
                            if (listOfIntersectionPoints.ToList().Count > 0)
                            {
                                var hit = listOfIntersectionPoints.ToList().First();
                                // A line through a corner hits two adjacent edges at one point;
                                // the repeat is skipped without advancing the counter, so it
                                // cannot fill the second slot.
                                if (points[0] != null && hit.IsAlmostEqualTo(points[0]))
                                    continue;
                                // Any hit beyond the second is ignored.
                                if (counter < points.Length)
                                    points[counter] = hit;
                            }
                            // The counter advances for every edge with overlaps, even when none of
                            // them is a single point.
                            counter++;
                        }
                    }
                }

                // A segment is made only when both slots are filled; a line that misses the
                // rectangle or only touches one corner gives none.
                if (points[0] != null && points[1] != null)
                {
                    var item = Autodesk.DesignScript.Geometry.Line.ByStartPointEndPoint(points[0].ToPoint(), points[1].ToPoint());
                    outputSegments.Add(item);
                }
            }

            return outputSegments;
        }

        #endregion
    }
}
