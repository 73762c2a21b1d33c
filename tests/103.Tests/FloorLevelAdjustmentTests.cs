/*
 * Runs a structural floor through `ComputeGeometricalData`, `AdjustElementsToNearestLevel` and
 * `CreateAnalyticalElements` in that order. The geometric data from the first call feeds the other
 * two. The floor is 0.6 ft thick with its top 0.2 ft under level 1. The test expects the resulting
 * panel to lie on the level and to carry the floor body's thickness.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnalyticalAutomation.AnalyticalElements;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Revit.Elements;
using RevitServices.Persistence;
using RevitServices.Transactions;
using Xunit;
using Adjustment = AnalyticalAutomation.AnalyticalAdjustment.AnalyticalAdjustment;
using DSGeometry = Autodesk.DesignScript.Geometry.Geometry;
using Point = Autodesk.DesignScript.Geometry.Point;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace AnalyticalAutomation.Tests
{
    /// <summary>A floor's level adjustment with the thickness of its body (graph in metres, model in feet).</summary>
    public class FloorLevelAdjustmentTests : IDisposable
    {
        // Floor 10 is 0.6 ft thick, its top at 9.8 ft, 0.2 ft under level 1 at 10 ft.
        private const string Model = @"{""elements"": [
            {""id"": 1, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1"", ""properties"": {""Elevation"": 10}},
            {""id"": 2, ""class"": ""FloorType"", ""name"": ""Slab 200""},
            {""id"": 10, ""class"": ""Floor"", ""category"": ""OST_Floors"", ""typeId"": 2, ""parameters"": {""FLOOR_PARAM_IS_STRUCTURAL"": 1},
             ""solid"": {""outline"": [[0, 0, 9.2], [10, 0, 9.2], [10, 10, 9.2], [0, 10, 9.2]], ""height"": 0.6}}]}";

        private readonly Document _document;

        public FloorLevelAdjustmentTests()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, Model);
            _document = new Application().OpenDocumentFile(path);
            DocumentManager.Instance.CurrentDBDocument = _document;
        }

        public void Dispose() => TransactionManager.Instance.ForceCloseTransaction();

        [Fact]
        public void AFloorJustUnderALevelMovesOntoItAndItsPanelGetsTheFloorsThickness()
        {
            var floor = new List<Revit.Elements.Element> { _document.GetElement(new ElementId(10L)).ToDSType(true) };
            // Corners are given in feet and converted to metres. All of them sit at the floor top,
            // 9.8 ft.
            Point P(double x, double y) => Point.ByCoordinates(x * 0.3048, y * 0.3048, 9.8 * 0.3048);
            var top = Surface.ByPerimeterPoints(new[] { P(0, 0), P(10, 0), P(10, 10), P(0, 10) });
            var geomData = Adjustment.ComputeGeometricalData(floor);

            var adjusted = Adjustment.AdjustElementsToNearestLevel(1, 1, 1, floor, new List<DSGeometry> { top }, 1.0, 1.5, 2.0, geomData);
            // Exactly one analytical element, a panel, is expected from the one floor. It is built
            // from the level-adjusted geometry.
            var panel = (AnalyticalPanel)AnalyticalElement.CreateAnalyticalElements(floor, ((IEnumerable<DSGeometry>)adjusted["geometry"]).ToList(), geomData).Single();

            // Every vertex is expected at 10 ft (3.048 m), so the 0.2 ft (about 0.061 m) gap is
            // closed.
            Assert.All(panel.Surface.Vertices, v => Assert.Equal(10 * 0.3048, v.PointGeometry.Z, 6));
            // The thickness is compared to 0.6, the height of the floor's solid in the model.
            Assert.Equal(0.6, panel.InternalAnalyticalPanel.Thickness, 6);
        }
    }
}
