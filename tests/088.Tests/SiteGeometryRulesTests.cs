/*
 * Checks planar site-geometry helpers: point-in-region tests over boundary edges that include a
 * hole, building closed UV rings from parcel polylines read from JSON, and mapping representation
 * names to SupportedDataType values.
 */
using System.Collections.Generic;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.SketchSelection;
using Xunit;

namespace RevitFCC.Tests
{
    public class SiteGeometryRulesTests
    {
        private static IList<XYZ> Square(double min, double max) => new List<XYZ>
        {
            new XYZ(min, min, 0), new XYZ(max, min, 0), new XYZ(max, max, 0), new XYZ(min, max, 0)
        };

        [Fact]
        public void HoleLoopPutsItsInsideOutsideTheRegion()
        {
            // The inner square is a hole. (2,2) lies only in the outer square, so it is inside;
            // (5,5) lies in both, so it counts as outside; (11,5) lies in neither.
            var edges = PlanarGeometryUtils.BuildBoundaryEdges(new List<IList<XYZ>> { Square(0, 10), Square(4, 6) });
            Assert.True(PlanarGeometryUtils.IsPointInsideRegion(2, 2, edges));
            Assert.False(PlanarGeometryUtils.IsPointInsideRegion(5, 5, edges));
            Assert.False(PlanarGeometryUtils.IsPointInsideRegion(11, 5, edges));
        }

        [Fact]
        public void ParcelRingIsClosedUnlessItsEndsMeet()
        {
            // The first parcel has three points and closed set to true, the second repeats its
            // start point at its end, and the third has an odd count of coordinates.
            var parcels = JsonSerializer.Deserialize<List<Parcel>>(
                "[{\"boundary\": {\"polyline\": {\"points\": [0, 0, 4, 0, 4, 3], \"closed\": true}}}," +
                " {\"boundary\": {\"polyline\": {\"points\": [0, 0, 1, 0, 1, 1, 0, 0]}}}," +
                " {\"boundary\": {\"polyline\": {\"points\": [0, 0, 1]}}}]");
            // Only the first two parcels yield rings, and each has four points: for the first, the
            // three given plus one closing the ring; for the second, its four points as given.
            var rings = PlanarGeometryUtils.BuildParcelUVData(parcels, 1e-9);
            Assert.Equal(2, rings.Count);
            Assert.Equal(4, rings[0].Count);
            Assert.Equal(4, rings[1].Count);
        }

        [Theory]
        [InlineData("tile_buildingRepresentation", SupportedDataType.Terrain)]
        [InlineData("roadRepresentation", SupportedDataType.Roads)]
        [InlineData("buildings", SupportedDataType.None)]
        public void RepresentationNamesMapToTheirDataType(string name, SupportedDataType expected)
        {
            Assert.Equal(expected, ScenarioModelTypes.ToScenarioModelType(name));
        }
    }
}
