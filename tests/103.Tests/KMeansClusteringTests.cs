/*
 * Checks `KMeansClustering`. `Utils.BuildDataPoints` turns element lines in plan into a position
 * point and a direction point, and `ComputeClustersLocations` groups them into reference planes,
 * each returned with the ids of its member lines. `ComputeLinesInElementsBoundaries` then turns
 * planes into lines trimmed to the elements' plan extent plus a margin. The helpers sort planes by
 * x and sort ids, so the tests never depend on the order clusters come back in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyticalAutomation.AnalyticalAdjustment;
using AnalyticalAutomation.InPlanAlignment;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.ApplicationServices;
using RevitServices.Persistence;
using Xunit;

namespace AnalyticalAutomation.Tests
{
    /// <summary>Grid lines found by clustering element lines in plan (graph units: metres).</summary>
    public class KMeansClusteringTests
    {
        public KMeansClusteringTests()
        {
            // Gives the code a current document, although no model file is loaded for these tests.
            DocumentManager.Instance.CurrentDBDocument = new Autodesk.Revit.DB.Document(new Application());
        }

        /// <summary>An element line along Y through (x, y), as the in-plan alignment builds it.</summary>
        private static (DataPoint, DirDataPoint) ColumnLine(long id, double x, double y, double weight = 1)
        {
            // A 3 m line running along +Y from (x, y). The id and weight are set on the position
            // point after it is built.
            Utils.BuildDataPoints(Plane.XY(), Line.ByStartPointEndPoint(Point.ByCoordinates(x, y), Point.ByCoordinates(x, y + 3)), out var dataPoint, out var dirDataPoint);
            dataPoint.Id = id;
            dataPoint.Weight = weight;
            return (dataPoint, dirDataPoint);
        }

        private static List<(double x, List<long> ids)> Clusters(params (DataPoint, DirDataPoint)[] lines)
        {
            var result = KMeansClustering.ComputeClustersLocations(lines.Select(l => l.Item1).ToList(), lines.Select(l => l.Item2).ToList(), 1, 1);
            var planes = ((IEnumerable<Plane>)result["Reference Planes"]).ToList();
            var ids = ((IEnumerable<List<long>>)result["Ids"]).ToList();
            // Column lines run along Y, so every plane's normal must be parallel to X.
            Assert.All(planes, p => Assert.True(p.Normal.IsParallel(Vector.XAxis())));
            // Plane x positions are rounded to 6 decimals so the exact comparisons below hold.
            // Clusters are sorted by x and each id list is sorted.
            return planes.Select((p, i) => (Math.Round(p.Origin.X, 6), ids[i].OrderBy(id => id).ToList())).OrderBy(c => c.Item1).ToList();
        }

        [Fact]
        public void NearbyColumnLinesShareOneGridPlaneAtTheirMean()
        {
            var clusters = Clusters(ColumnLine(1, 0, 0), ColumnLine(2, 0.05, 4), ColumnLine(3, 5, 0), ColumnLine(4, 5.05, 4));

            // Each plane is expected at its pair's mean: (0 + 0.05) / 2 = 0.025 and (5 + 5.05) / 2
            // = 5.025.
            Assert.Equal(new[] { 0.025, 5.025 }, clusters.Select(c => c.x));
            Assert.Equal(new long[] { 1, 2 }, clusters[0].ids);
            Assert.Equal(new long[] { 3, 4 }, clusters[1].ids);
        }

        [Fact]
        public void AHeavyLineFixesItsGridPlane()
        {
            var clusters = Clusters(ColumnLine(1, 0, 0, weight: 2), ColumnLine(2, 0.1, 4), ColumnLine(3, 5, 0), ColumnLine(4, 5.1, 4));

            Assert.Equal(0, clusters[0].x);
            Assert.Equal(new long[] { 1, 2 }, clusters[0].ids);
        }

        [Fact]
        public void ADirectionOnlyOneElementHasMakesNoGridPlane()
        {
            // A 45° line in plan, the only one in its direction.
            var diagonal = Line.ByStartPointEndPoint(Point.ByCoordinates(10, 0), Point.ByCoordinates(13, 3));
            Utils.BuildDataPoints(Plane.XY(), diagonal, out var dataPoint, out var dirDataPoint);
            dataPoint.Id = 9;

            var clusters = Clusters(ColumnLine(1, 0, 0), ColumnLine(2, 0.05, 4), (dataPoint, dirDataPoint));

            // Only the pair along Y forms a plane. Id 9 appears in no cluster.
            Assert.Equal(new long[] { 1, 2 }, Assert.Single(clusters).ids);
        }

        [Fact]
        public void WithoutDirectionsNothingIsClustered()
        {
            // One position point with an empty direction list.
            var result = KMeansClustering.ComputeClustersLocations(new List<DataPoint> { ColumnLine(1, 0, 0).Item1 }, new List<DirDataPoint>(), 1, 1);

            Assert.Empty((IEnumerable<Plane>)result["Reference Planes"]);
        }

        [Fact]
        public void GridPlanesAreTrimmedToTheElementsExtentWithAMargin()
        {
            // The two points span a 30 × 40 plan box whose diagonal is 50.
            var geometry = new List<Autodesk.DesignScript.Geometry.Geometry> { Point.ByCoordinates(0, 0), Point.ByCoordinates(30, 40) };
            var plane = Plane.ByOriginNormal(Point.ByCoordinates(10, 0), Vector.XAxis());

            var line = Assert.Single(KMeansClustering.ComputeLinesInElementsBoundaries(geometry, new List<Plane> { plane }));

            // The margin is a tenth of the plan diagonal (50): 5 beyond each side.
            var ends = new[] { line.StartPoint, line.EndPoint }.OrderBy(p => p.Y).ToList();
            // The line lies in the plane at x = 10 and spans y 0..40, widened by 5 at each end.
            Assert.Equal(10, ends[0].X, 6);
            Assert.Equal(-5, ends[0].Y, 6);
            Assert.Equal(45, ends[1].Y, 6);
        }

        [Fact]
        public void AGridPlaneThroughTheBoxCornersIsTrimmedCornerToCorner()
        {
            var geometry = new List<Autodesk.DesignScript.Geometry.Geometry> { Point.ByCoordinates(0, 0), Point.ByCoordinates(30, 30) };
            var plane = Plane.ByOriginNormal(Point.ByCoordinates(15, 15), Vector.ByCoordinates(1, -1, 0));

            // The 30 × 30 box is grown by 3√2 on every side, so the plane's diagonal line spans
            // the grown square: (30 + 6√2)·√2 = 30√2 + 12 ≈ 54.43.
            var line = Assert.Single(KMeansClustering.ComputeLinesInElementsBoundaries(geometry, new List<Plane> { plane }));

            // The margin is a tenth of the plan diagonal: 3 * sqrt(2) beyond each side.
            Assert.Equal((30 + 6 * Math.Sqrt(2)) * Math.Sqrt(2), line.Length, 6);
        }
    }
}
