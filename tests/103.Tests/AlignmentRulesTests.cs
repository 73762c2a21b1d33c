/*
 * Opens a model with levels at 0 and 10 ft, a column and a slightly sloping beam. It checks two
 * `AnalyticalAdjustment` steps: snapping element ends to the nearest level, and moving elements in
 * plan onto grid planes. The lines passed in are built here in metres, apart from the model
 * locations. The model supplies the elements and the geometric data. Each result dictionary
 * returns the moved geometry under "geometry", one entry per input element in the same order,
 * which is how the assertions index it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnalyticalAutomation.InPlanAlignment;
using AnalyticalAutomation.Utilities;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Revit.Elements;
using RevitServices.Persistence;
using Xunit;
using Adjustment = AnalyticalAutomation.AnalyticalAdjustment.AnalyticalAdjustment;
using DSGeometry = Autodesk.DesignScript.Geometry.Geometry;
using Line = Autodesk.DesignScript.Geometry.Line;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Point = Autodesk.DesignScript.Geometry.Point;
using Vector = Autodesk.DesignScript.Geometry.Vector;

namespace AnalyticalAutomation.Tests
{
    /// <summary>Alignment of columns and beams to levels and grids (graph in metres; levels at 0 and 10 ft = 3.048 m).</summary>
    public class AlignmentRulesTests
    {
        // The beam's host line rises 0.3 ft: its box, and so its depth, is 0.3 ft.
        private const string Model = @"{""elements"": [
            {""id"": 1, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 0"", ""properties"": {""Elevation"": 0}},
            {""id"": 2, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1"", ""properties"": {""Elevation"": 10}},
            {""id"": 10, ""class"": ""FamilyInstance"", ""category"": ""OST_Columns"", ""typeId"": 50, ""location"": [[3, 3, 0], [3, 3, 10]]},
            {""id"": 11, ""class"": ""FamilyInstance"", ""category"": ""OST_StructuralFraming"", ""typeId"": 51, ""location"": [[0, 0, 9.9], [16, 0, 10.2]]}]}";

        private readonly Document _document;

        public AlignmentRulesTests()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, Model);
            _document = new Application().OpenDocumentFile(path);
            DocumentManager.Instance.CurrentDBDocument = _document;
        }

        /// <summary>
        /// A new list is built on every read, with column 10 first and beam 11 second, matching the
        /// order of the geometry lists given to the adjustments.
        /// </summary>
        private List<Revit.Elements.Element> Elements => new[] { 10L, 11L }.Select(id => _document.GetElement(new ElementId(id)).ToDSType(true)).ToList();

        /// <summary>
        /// Builds a line from two (x, y, z) coordinate triples given in metres.
        /// </summary>
        private static Line L(double x0, double y0, double z0, double x1, double y1, double z1) =>
            Line.ByStartPointEndPoint(Point.ByCoordinates(x0, y0, z0), Point.ByCoordinates(x1, y1, z1));

        /// <summary>
        /// Both ends are compared in order, so a line that comes back reversed fails. The failure
        /// message prints the actual ends.
        /// </summary>
        private static void AssertLine(Line expected, DSGeometry actual)
        {
            var line = Assert.IsAssignableFrom<Line>(actual);
            Assert.True(expected.StartPoint.IsAlmostEqualTo(line.StartPoint) && expected.EndPoint.IsAlmostEqualTo(line.EndPoint), $"{line.StartPoint} {line.EndPoint}");
        }

        [Fact]
        public void ColumnEndsNearLevelsReachThemAndABeamMovesOnlyTheEndNearALevel()
        {
            var elements = Elements;
            var geometry = new List<DSGeometry> { L(1, 1, 0.1, 1, 1, 3.0), L(0, 0, 3.0, 5, 0, 3.2) };
            // The geometric data is computed from the model elements first, because the level
            // adjustment takes it as an argument.
            var geomData = Adjustment.ComputeGeometricalData(elements);

            var result = Adjustment.AdjustElementsToNearestLevel(1, 1, 1, elements, geometry, 0.1, 0.5, 1, geomData);

            var aligned = ((IEnumerable<DSGeometry>)result["geometry"]).ToList();
            // The column ends at 0.1 m and 3.0 m are 0.1 m and 0.048 m from the levels at 0 and
            // 3.048 m, and both are expected to land on them.
            AssertLine(L(1, 1, 0, 1, 1, 3.048), aligned[0]);
            // The beam start at 3.0 m is 0.048 m from the 3.048 m level and moves onto it. The end
            // at 3.2 m is 0.152 m away and is expected to stay put.
            AssertLine(L(0, 0, 3.048, 5, 0, 3.2), aligned[1]);
        }

        [Fact]
        public void ElementsNearGridPlanesAreMovedOntoThemInPlan()
        {
            // This setting is static, so it stays set for later tests in the same process. Here it
            // is 0.2 m, which covers the 0.05 m and 0.04 m offsets below.
            GridLineCluster.MaximumDistanceFromElementToCluster = 0.2;
            var planes = new List<Plane>
            {
                Plane.ByOriginNormal(Point.ByCoordinates(0, 0, 0), Vector.XAxis()),
                Plane.ByOriginNormal(Point.ByCoordinates(0, 0, 0), Vector.YAxis())
            };
            // The column sits off both planes, at x = 0.05 and y = −0.04. The beam runs along X at
            // y = 0.03.
            var geometry = new List<DSGeometry> { L(0.05, -0.04, 0, 0.05, -0.04, 3), L(1, 0.03, 3, 4, 0.03, 3) };

            var result = Adjustment.AlignInPlan(Elements, geometry, planes, new List<ElementGeometricalData>());

            var aligned = ((IEnumerable<DSGeometry>)result["geometry"]).ToList();
            // The column moves onto both planes. The beam runs along X, so only the y = 0 plane
            // moves it, and its x span of 1..4 is kept.
            AssertLine(L(0, 0, 0, 0, 0, 3), aligned[0]);
            AssertLine(L(1, 0, 3, 4, 0, 3), aligned[1]);
            // The aligned ids come back as a HashSet, so they are sorted before they are compared.
            Assert.Equal(new long[] { 10, 11 }, ((HashSet<long>)result["alignedElements"]).OrderBy(id => id));
        }
    }
}
