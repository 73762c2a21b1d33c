/*
 * Covers several analytical rules on one model. `TrimExtendGeometry` runs on two walls meeting at
 * a corner, `DetectInclinedRoofs` on two rafters and a ridge beam, and an `AdjustmentRule` snaps
 * an analytical member to a level. Analytical members and panels are rendered back as framing and
 * floors, and conversion of a non-analytical element is refused. Model locations are in feet and
 * the geometry built here is in metres.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnalyticalAutomation.AnalyticalAdjustment;
using AnalyticalAutomation.AnalyticalElements;
using AnalyticalAutomation.Utilities;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Revit.Elements;
using RevitServices.Persistence;
using RevitServices.Transactions;
using Xunit;
using Adjustment = AnalyticalAutomation.AnalyticalAdjustment.AnalyticalAdjustment;
using DSGeometry = Autodesk.DesignScript.Geometry.Geometry;
using Line = Autodesk.DesignScript.Geometry.Line;
using Point = Autodesk.DesignScript.Geometry.Point;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace AnalyticalAutomation.Tests
{
    /// <summary>Trim/extend, inclined roofs, snapping and rendering analytical elements (graph in metres, model in feet).</summary>
    public class NewRulesTests : IDisposable
    {
        // Walls 1 and 2 meet at a corner (x = 16.4 ft = 5 m); rafters 3 and 7 rise from the eaves to
        // ridge beam 4 at x = 5 m; member 5 stands just short of level 6 at 10 ft, member 8 lies on it.
        private const string Model = @"{""elements"": [
            {""id"": 1, ""class"": ""Wall"", ""category"": ""OST_Walls"", ""location"": [[0, 0, 0], [16.4, 0, 0]]},
            {""id"": 2, ""class"": ""Wall"", ""category"": ""OST_Walls"", ""location"": [[16.4, 0, 0], [16.4, 16.4, 0]]},
            {""id"": 3, ""class"": ""FamilyInstance"", ""category"": ""OST_StructuralFraming"", ""location"": [[0, 0, 9.84], [16.4, 0, 16.4]]},
            {""id"": 4, ""class"": ""FamilyInstance"", ""category"": ""OST_StructuralFraming"", ""location"": [[16.4, -16.4, 16.4], [16.4, 16.4, 16.4]]},
            {""id"": 7, ""class"": ""FamilyInstance"", ""category"": ""OST_StructuralFraming"", ""location"": [[0, 6.56, 9.84], [16.4, 6.56, 16.4]]},
            {""id"": 5, ""class"": ""Structure.AnalyticalMember"", ""category"": ""OST_AnalyticalMember"", ""location"": [[0, 0, 0], [0, 0, 9.9]]},
            {""id"": 8, ""class"": ""Structure.AnalyticalMember"", ""category"": ""OST_AnalyticalMember"", ""levelId"": 6, ""location"": [[0, 0, 10], [20, 0, 10]]},
            {""id"": 50, ""class"": ""FamilySymbol"", ""category"": ""OST_StructuralFraming"", ""name"": ""W12x26"", ""properties"": {""IsActive"": true}},
            {""id"": 51, ""class"": ""FloorType"", ""name"": ""Slab 200""},
            {""id"": 6, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1"", ""properties"": {""Elevation"": 10}}]}";

        private readonly Document _document;

        public NewRulesTests()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, Model);
            _document = new Application().OpenDocumentFile(path);
            DocumentManager.Instance.CurrentDBDocument = _document;
        }

        /// <summary>
        /// Force-closes the process-wide transaction, so one that the conversions leave open does
        /// not carry into the next test.
        /// </summary>
        public void Dispose() => TransactionManager.Instance.ForceCloseTransaction();

        /// <summary>
        /// Wraps the model element with the given id for the library's nodes.
        /// </summary>
        private Revit.Elements.Element E(long id) => _document.GetElement(new ElementId(id)).ToDSType(true);

        private static Point P(double x, double y, double z) => Point.ByCoordinates(x, y, z);

        [Fact]
        public void AWallStoppingShortOfAnotherIsExtendedOntoItsPlane()
        {
            var elements = new List<Revit.Elements.Element> { E(1), E(2) };
            // Wall 1 ends at x = 4.99 m, 0.01 m short of wall 2's plane at x = 5.
            var geometry = new List<DSGeometry>
            {
                Surface.ByPerimeterPoints(new[] { P(0, 0, 0), P(4.99, 0, 0), P(4.99, 0, 3), P(0, 0, 3) }),
                Surface.ByPerimeterPoints(new[] { P(5, 0, 0), P(5, 5, 0), P(5, 5, 3), P(5, 0, 3) })
            };

            var result = Adjustment.TrimExtendGeometry(elements, geometry, new List<ElementGeometricalData>());

            var walls = ((List<DSGeometry>)result["geometry"]).Cast<Surface>().ToList();
            // Wall 1 is expected to reach x = 5, while wall 2 keeps its start at y = 0.
            Assert.Equal(5, walls[0].Vertices.Max(v => v.PointGeometry.X), 6);
            Assert.Equal(0, walls[1].Vertices.Min(v => v.PointGeometry.Y), 6);
        }

        [Fact]
        public void TwoRaftersMeetingARidgeBeamFormOneInclinedRoofPlane()
        {
            var elements = new List<Revit.Elements.Element> { E(3), E(4), E(7) };
            // Both rafters rise from 3 m to 5 m over 5 m along X, to the ridge line running along
            // Y at x = 5 and 5 m high.
            var geometry = new List<DSGeometry>
            {
                Line.ByStartPointEndPoint(P(0, 0, 3), P(5, 0, 5)),
                Line.ByStartPointEndPoint(P(5, -5, 5), P(5, 5, 5)),
                Line.ByStartPointEndPoint(P(0, 2, 3), P(5, 2, 5))
            };

            var result = Adjustment.DetectInclinedRoofs(elements, geometry, new List<ElementGeometricalData>());

            // Ids come back as HashSets. The rafters are sorted before comparing, and the ridge
            // beam is reported as the only purlin.
            Assert.Equal(new long[] { 3, 7 }, ((HashSet<long>)result["Rafters"]).OrderBy(id => id));
            Assert.Equal(new long[] { 4 }, (HashSet<long>)result["Purlins"]);
            var roofPlane = Assert.Single((List<Autodesk.DesignScript.Geometry.Plane>)result["RoofPlanes"]);
            // The plane holds the directions (5, 0, 2) and (0, 1, 0), so its normal is (−2, 0, 5)
            // / √29 and |z| ≈ 0.928.
            Assert.Equal(5 / Math.Sqrt(29), Math.Abs(roofPlane.Normal.Z), 6);
        }

        [Fact]
        public void SnapToLevelMovesAnAnalyticalMembersEndOntoTheLevel()
        {
            // Member 5 runs from 0 to 9.9 ft, 0.1 ft short of level 6 at 10 ft.
            var member = AnalyticalElement.ConvertFromElement(E(5));
            var rule = new AdjustmentRule { Type = AdjustmentRuleType.SnapToLevel, Level = (Revit.Elements.Level)E(6), Tolerance = 0.1 };

            Adjustment.Adjust(new List<AnalyticalElement> { member }, rule);

            var curve = ((AnalyticalMember)member).Curve;
            // The end is expected at 10 ft (3.048 m), while the start stays at 0.
            Assert.Equal(3.048, curve.EndPoint.Z, 6);
            Assert.Equal(0, curve.StartPoint.Z, 6);
        }

        [Fact]
        public void AnAnalyticalMemberWithABeamSectionIsRenderedAsABeamAlongItsCurve()
        {
            ((Autodesk.Revit.DB.Structure.AnalyticalMember)_document.GetElement(new ElementId(8L))).SectionTypeId = new ElementId(50L);

            // Section type 50, a framing symbol, was assigned to member 8 just above. The
            // rendering is expected to be framing of that type along the member's curve.
            var beam = Assert.IsType<StructuralFraming>(RevitElements.Element.ByAnalyticalMember(E(8)));

            var curve = ((LocationCurve)beam.InternalElement.Location).Curve;
            Assert.Equal(BuiltInCategory.OST_StructuralFraming, beam.InternalElement.Category.BuiltInCategory);
            // The ends are compared in model feet, against member 8's own location.
            Assert.True(curve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 0, 10)) && curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(20, 0, 10)));
            Assert.Equal(50L, beam.InternalElement.GetTypeId().Value);
        }

        [Fact]
        public void AHorizontalAnalyticalPanelIsRenderedAsAFloorOnItsLevel()
        {
            // A horizontal 4 × 3 m outline at 3.048 m, the height of level 6 at 10 ft.
            var outline = Surface.ByPerimeterPoints(new[] { P(0, 0, 3.048), P(4, 0, 3.048), P(4, 3, 3.048), P(0, 3, 3.048) });
            // The first argument is passed as null. Exactly one panel is expected from the one
            // surface.
            var panel = Assert.Single(AnalyticalPanel.BySurfaces(null, outline));

            var floor = Assert.IsType<Revit.Elements.Floor>(RevitElements.Element.ByAnalyticalPanel(panel));

            var floorRvt = (Autodesk.Revit.DB.Floor)floor.InternalElement;
            // The floor is expected on level 6, matching the outline's height, and of type 51, the
            // only floor type in the model.
            Assert.Equal(6L, floorRvt.LevelId.Value);
            Assert.Equal(51L, floorRvt.GetTypeId().Value);
        }

        [Fact]
        public void OnlyAnalyticalMembersAndPanelsConvertToAnalyticalElements()
        {
            // Element 3 is structural framing, not an analytical member or panel, so the
            // conversion throws.
            Assert.Throws<ArgumentException>(() => AnalyticalElement.ConvertFromElement(E(3)));
        }
    }
}
