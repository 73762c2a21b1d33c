/*
 * Creates floors with `Geometry.Floor.BySurface` from graph surfaces in metres, using the model's
 * floor type 2 and level 1. A flat surface is expected to give a floor with no slope arrow, offset
 * above the level by the surface height. A surface tilted about one axis is expected to get a
 * slope arrow and a matching slope.
 */
using System;
using System.IO;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Revit.Elements;
using RevitServices.Persistence;
using RevitServices.Transactions;
using Xunit;
using DBFloor = Autodesk.Revit.DB.Floor;
using Point = Autodesk.DesignScript.Geometry.Point;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace AnalyticalAutomation.Tests
{
    /// <summary>Floors made from surfaces (graph in metres, model in feet).</summary>
    public class FloorTests : IDisposable
    {
        private const string Model = @"{""elements"": [
            {""id"": 1, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1""},
            {""id"": 2, ""class"": ""FloorType"", ""name"": ""Slab 200""}]}";

        private readonly Document _document;

        public FloorTests()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, Model);
            _document = new Application().OpenDocumentFile(path);
            DocumentManager.Instance.CurrentDBDocument = _document;
        }

        public void Dispose() => TransactionManager.Instance.ForceCloseTransaction();

        /// <summary>
        /// Corners are taken in perimeter order. The returned wrapper is unwrapped to the model's
        /// floor for the assertions.
        /// </summary>
        private DBFloor BySurface(params (double x, double y, double z)[] corners)
        {
            var surface = Surface.ByPerimeterPoints(Array.ConvertAll(corners, c => Point.ByCoordinates(c.x, c.y, c.z)));
            var floor = Geometry.Floor.BySurface(surface, (Revit.Elements.FloorType)_document.GetElement(new ElementId(2L)).ToDSType(true),
                                                 (Revit.Elements.Level)_document.GetElement(new ElementId(1L)).ToDSType(true));
            return (DBFloor)floor.InternalElement;
        }

        [Fact]
        public void AFlatSurfaceMakesAFlatFloorOffsetToItsHeight()
        {
            var floor = BySurface((0, 0, 3), (4, 0, 3), (4, 2, 3), (0, 2, 3));

            Assert.Null(floor.SlopeArrow);
            Assert.Equal(new ElementId(1L), floor.LevelId);
            // A surface at 3 m gives an offset above the level of 3 / 0.3048 ≈ 9.843 ft.
            Assert.Equal(3 / 0.3048, floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).AsDouble(), 6);
            // The floor is expected to be flagged as structural.
            Assert.Equal(1, floor.get_Parameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL).AsInteger());
        }

        [Fact]
        public void ASurfaceTiltedAboutOneAxisMakesASlopedFloor()
        {
            // The surface rises 3 m over 4 m along X, so the sloped edge is 5 m long.
            var floor = BySurface((0, 0, 0), (4, 0, 3), (4, 2, 3), (0, 2, 0));

            Assert.NotNull(floor.SlopeArrow);
            // sin = 3 / 5 = 0.6, so the angle is asin(0.6) ≈ 0.6435 rad. The absolute value is
            // compared because the sign follows the slope direction.
            Assert.Equal(Math.Asin(0.6), Math.Abs(floor.Slope), 6);
        }
    }
}
