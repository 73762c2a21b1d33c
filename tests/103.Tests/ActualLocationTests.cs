/*
 * Builds a small model with a level, a beam carrying a start extension, a wall with a user height
 * and a column. It opens that model as the current document and checks `GetActualLocation` and
 * `IsValidForAnalyticalPanel` on the wrapped elements. The model is in feet and the returned
 * geometry is in metres, so every expected value is a foot figure times 0.3048. xUnit builds the
 * class again for each test, so each test gets its own temp file and document.
 */
using System.Collections.Generic;
using System.IO;
using AnalyticalAutomation.RevitElements;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Revit.Elements;
using RevitServices.Persistence;
using Xunit;
using Line = Autodesk.DesignScript.Geometry.Line;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace AnalyticalAutomation.Tests
{
    /// <summary>Actual (analytical) locations of a beam and a wall, and the panel check (model in feet, graph in metres).</summary>
    public class ActualLocationTests
    {
        /// <summary>
        /// Beam 10 runs 10 ft along X at a height of 10 ft with a 2.5 ft start extension. Wall 11
        /// runs 20 ft along Y with a user height of 10.5 ft. Column 12 stands vertically at (5, 5).
        /// </summary>
        private const string Model = @"{""elements"": [
            {""id"": 1, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1""},
            {""id"": 10, ""class"": ""FamilyInstance"", ""category"": ""OST_StructuralFraming"", ""location"": [[0, 0, 10], [10, 0, 10]],
             ""parameters"": {""START_EXTENSION"": 2.5}},
            {""id"": 11, ""class"": ""Wall"", ""category"": ""OST_Walls"", ""levelId"": 1, ""location"": [[0, 0, 0], [0, 20, 0]],
             ""parameters"": {""WALL_USER_HEIGHT_PARAM"": 10.5}},
            {""id"": 12, ""class"": ""FamilyInstance"", ""category"": ""OST_StructuralColumns"", ""location"": [[5, 5, 0], [5, 5, 10]]}]}";

        private readonly Document _document;

        public ActualLocationTests()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, Model);
            _document = new Application().OpenDocumentFile(path);
            // The wrappers resolve elements through this process-wide current document, which is
            // why tests in this assembly run one at a time.
            DocumentManager.Instance.CurrentDBDocument = _document;
        }

        private Revit.Elements.Element Node(long id) => _document.GetElement(new ElementId(id)).ToDSType(true);

        [Fact]
        public void ABeamIsLocatedAlongItsLineWithItsStartExtension()
        {
            // Only the returned geometry is checked; both out values are discarded.
            var location = (Line)Node(10).GetActualLocation(out _, out _);

            // The start extension pushes the start back along the line: 0 − 2.5 ft gives −0.762 m,
            // while the end stays at 10 ft, which is 3.048 m.
            Assert.Equal(-2.5 * 0.3048, location.StartPoint.X, 6);
            Assert.Equal(10 * 0.3048, location.EndPoint.X, 6);
            Assert.Equal(10 * 0.3048, location.StartPoint.Z, 6);
        }

        [Fact]
        public void AWallIsValidForAPanelOnTheSurfaceItsLineSweeps()
        {
            var result = Node(11).IsValidForAnalyticalPanel();
            var surface = (Surface)Node(11).GetActualLocation(out _, out _);

            // The refusal message is the assertion text, so a failed check shows why the wall was
            // refused.
            Assert.True((bool)result["bool"], (string)result["exceptionMessage"]);
            // The surface is the line swept up by the height: 6.096 m × 3.2004 m ≈ 19.5096 m².
            Assert.Equal(20 * 0.3048 * 10.5 * 0.3048, surface.Area, 6);
        }

        [Fact]
        public void AColumnIsNotValidForAPanel()
        {
            var result = Node(12).IsValidForAnalyticalPanel();

            // The column's category, OST_StructuralColumns, is refused, and the exact message text
            // is compared below.
            Assert.False((bool)result["bool"]);
            Assert.Equal("The element's category is not valid for an analytical panel.", result["exceptionMessage"]);
        }
    }
}
