/*
 * Checks that `AnalyticalMember.ByCurve` creates a member in a model holding only a level. The
 * stored curve length must be the graph length converted from metres to feet. Dispose force-closes
 * the process-wide transaction, so a transaction still open after the node does not reach the next
 * test.
 */
using System;
using System.IO;
using AnalyticalAutomation.AnalyticalElements;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using RevitServices.Persistence;
using RevitServices.Transactions;
using Xunit;
using Line = Autodesk.DesignScript.Geometry.Line;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace AnalyticalAutomation.Tests
{
    /// <summary>Analytical members made by the library's nodes (graph in metres, model in feet).</summary>
    public class AnalyticalMemberTests : IDisposable
    {
        private readonly Document _document;

        public AnalyticalMemberTests()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, @"{""elements"": [{""id"": 1, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1""}]}");
            _document = new Application().OpenDocumentFile(path);
            DocumentManager.Instance.CurrentDBDocument = _document;
        }

        public void Dispose() => TransactionManager.Instance.ForceCloseTransaction();

        [Fact]
        public void ByCurveAsTheGraphsFirstChangeMakesTheMember()
        {
            // A 6 m line along X at a height of 3 m, given as the graph's first change to the
            // document.
            var member = AnalyticalMember.ByCurve(Line.ByStartPointEndPoint(Point.ByCoordinates(0, 0, 3), Point.ByCoordinates(6, 0, 3)));

            var created = (Autodesk.Revit.DB.Structure.AnalyticalMember)_document.GetElement(member.InternalElement.Id);
            // The model keeps feet: 6 / 0.3048 ≈ 19.685 ft.
            Assert.Equal(6 / 0.3048, created.GetCurve().Length, 6);
        }
    }
}
