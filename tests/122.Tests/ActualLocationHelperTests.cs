/*
 * Checks the helpers that give a column's analytical location as a line and a floor's as a
 * surface. The constructor opens a small model, sets it as the current document before any element
 * is wrapped, and gives column 10 base and top level parameters. Other tests first add parameters,
 * a swept profile or geometry to their own element. Host lengths are in feet and results in
 * metres, so expected coordinates are multiplied by Foot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers;
using Revit.Elements;
using RevitServices.Persistence;
using Xunit;
using DSLine = Autodesk.DesignScript.Geometry.Line;
using DSSurface = Autodesk.DesignScript.Geometry.Surface;

namespace DynamoRevitExtensionsTeltaLia.Tests
{
    /// <summary>The analytical locations of columns and floors, read from a small model (host units: feet; graph units: metres).</summary>
    public class ActualLocationHelperTests
    {
        private const double Foot = 0.3048;
        private readonly Document _document;

        public ActualLocationHelperTests()
        {
            _document = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "structure.json"));
            DocumentManager.Instance.CurrentDBDocument = _document;
            var column = _document.GetElement(new ElementId(10L));
            column.AddParameter(new Parameter("Base Level", new ElementId(1L), BuiltInParameter.FAMILY_BASE_LEVEL_PARAM));
            column.AddParameter(new Parameter("Top Level", new ElementId(2L), BuiltInParameter.FAMILY_TOP_LEVEL_PARAM));
        }

        /// <summary>
        /// Looks up an element of this test's model by id and wraps it for the helpers.
        /// </summary>
        private Revit.Elements.Element Wrap(long id) => _document.GetElement(new ElementId(id)).ToDSType(true);

        private static void AssertPoint(double x, double y, double z, Autodesk.DesignScript.Geometry.Point point)
        {
            Assert.Equal(x, point.X, 6);
            Assert.Equal(y, point.Y, 6);
            Assert.Equal(z, point.Z, 6);
        }

        [Fact]
        public void AColumnOnAPointRunsFromItsBaseLevelToItsTopLevelWithOffsets()
        {
            var helper = new ColumnActualLocationHelper(Wrap(10));

            var line = Assert.IsType<DSLine>(helper.GetActualLocation(out var error, out _));

            // Expected is a vertical line at x = 5 ft from z = 0 to z = 9 ft; in metres the top is
            // 9 × 0.3048 = 2.7432.
            AssertPoint(5 * Foot, 0, 0, line.StartPoint);
            AssertPoint(5 * Foot, 0, 9 * Foot, line.EndPoint);
            Assert.True(helper.HasActualLocation());
        }

        [Fact]
        public void AColumnOnAnUpperLevelStartsAtItsBaseLevelNotAboveIt()
        {
            // With levels 2 and 3, column 13's line must start at its base level, z = 10.5 ft
            // (3.2004 m), not at the ground.
            var column = _document.GetElement(new ElementId(13L));
            column.AddParameter(new Parameter("Base Level", new ElementId(2L), BuiltInParameter.FAMILY_BASE_LEVEL_PARAM));
            column.AddParameter(new Parameter("Top Level", new ElementId(3L), BuiltInParameter.FAMILY_TOP_LEVEL_PARAM));

            var line = Assert.IsType<DSLine>(new ColumnActualLocationHelper(Wrap(13)).GetActualLocation(out _, out _));

            AssertPoint(5 * Foot, 0, 10.5 * Foot, line.StartPoint);
            AssertPoint(5 * Foot, 0, 20 * Foot, line.EndPoint);
        }

        [Fact]
        public void ASlantedColumnLineIsLengthenedByItsEndExtensions()
        {
            // Column 11's line reaches z = -1 ft below and 12.5 ft above, because the end
            // extensions lengthen it at both ends.
            var line = Assert.IsType<DSLine>(new ColumnActualLocationHelper(Wrap(11)).GetActualLocation(out _, out _));

            AssertPoint(0, 0, -1 * Foot, line.StartPoint);
            AssertPoint(0, 0, 12.5 * Foot, line.EndPoint);
        }

        [Fact]
        public void ASweptColumnFollowsItsDrivingCurve()
        {
            var column = (FamilyInstance)_document.GetElement(new ElementId(12L));
            // The driving curve of the swept profile, from (1,1,0) to (2,1,8) in feet, becomes the
            // expected line once scaled to metres.
            column.SweptProfile = new SweptProfile(Line.CreateBound(new XYZ(1, 1, 0), new XYZ(2, 1, 8)));

            var line = Assert.IsType<DSLine>(new ColumnActualLocationHelper(Wrap(12)).GetActualLocation(out _, out _));

            AssertPoint(1 * Foot, 1 * Foot, 0, line.StartPoint);
            AssertPoint(2 * Foot, 1 * Foot, 8 * Foot, line.EndPoint);
        }

        [Fact]
        public void APointColumnWithoutLevelsOrSectionDataIsNotSupported()
        {
            var helper = new ColumnActualLocationHelper(Wrap(12));
            LocationError error = LocationError.None;

            // With no profile and no levels, column 12 throws NotSupportedException. The helper
            // still sets the out error before throwing, which is why error is read after the
            // assertion.
            Assert.Throws<NotSupportedException>(() => helper.GetActualLocation(out error, out _));
            Assert.Equal(LocationError.ColumnGeometryNotSupported, error);
        }

        [Fact]
        public void AStructuralFloorIsItsTopFaceWithoutTheOpenings()
        {
            var floor = _document.GetElement(new ElementId(20L));
            // Floor 20 is marked structural and given a 20 by 10 ft outline extruded 1 ft up; its
            // top face is the expected surface.
            floor.AddParameter(new Parameter("Structural", 1, BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL));
            var outline = new List<Curve>
            {
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(20, 0, 0)), Line.CreateBound(new XYZ(20, 0, 0), new XYZ(20, 10, 0)),
                Line.CreateBound(new XYZ(20, 10, 0), new XYZ(0, 10, 0)), Line.CreateBound(new XYZ(0, 10, 0), new XYZ(0, 0, 0))
            };
            floor.AddGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(outline) }, XYZ.BasisZ, 1));

            var surface = Assert.IsType<DSSurface>(new FloorActualLocationHelper(Wrap(20)).GetActualLocation(out var error, out _));

            Assert.Equal(LocationError.NoError, error);
            // The area is 20 × 10 = 200 ft², about 18.58 m² after two Foot factors. The middle of
            // the surface sits at the top face, z = 1 ft.
            Assert.Equal(200 * Foot * Foot, surface.Area, 6);
            Assert.Equal(1 * Foot, surface.PointAtParameter(0.5, 0.5).Z, 6);
        }

        [Fact]
        public void ANonStructuralFloorHasNoAnalyticalLocation()
        {
            LocationError error = LocationError.None;

            Assert.Throws<NotSupportedException>(() => new FloorActualLocationHelper(Wrap(21)).GetActualLocation(out error, out _));
            // Floor 21 has no structural flag, so the helper throws and reports
            // FloorNotStructural.
            Assert.Equal(LocationError.FloorNotStructural, error);
        }
    }
}
