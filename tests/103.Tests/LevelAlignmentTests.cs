/*
 * Runs `EvaluateAlignment.EvaluateLevelAlignment` on one vertical analytical member 10.5 ft long.
 * The member's end nodes 20 and 21 carry level and offset parameters. The evaluation writes a text
 * log that each test reads back and searches. The constructor puts node 20 on level 1 with no
 * offset. Each test then places node 21 on level 2, with or without an offset, or hides level 2 in
 * the active view.
 */
using System.Collections.Generic;
using System.IO;
using AnalyticalAutomation.EvaluateConnectivity;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Revit.Elements;
using RevitServices.Persistence;
using Xunit;

namespace AnalyticalAutomation.Tests
{
    /// <summary>The level check of analytical nodes, on a beam between two nodes and two levels.</summary>
    public class LevelAlignmentTests
    {
        private const string Model = @"{""elements"": [
            {""id"": 1, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1""},
            {""id"": 2, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 2""},
            {""id"": 5, ""class"": ""View"", ""name"": ""Plan""},
            {""id"": 10, ""class"": ""Structure.AnalyticalMember"", ""category"": ""OST_AnalyticalMember"", ""location"": [[0, 0, 0], [0, 0, 10.5]]},
            {""id"": 20, ""class"": ""ReferencePoint"", ""category"": ""OST_AnalyticalNodes""},
            {""id"": 21, ""class"": ""ReferencePoint"", ""category"": ""OST_AnalyticalNodes""}]}";

        private readonly Document _document;

        public LevelAlignmentTests()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, Model);
            _document = new Application().OpenDocumentFile(path);
            DocumentManager.Instance.CurrentDBDocument = _document;
            // Plan view 5 becomes the active view, so hiding a level in it affects the evaluation.
            _document.ActiveView = (View)_document.GetElement(new ElementId(5L));
            Node(20, new XYZ(0, 0, 0), 1, 0.0);
        }

        /// <summary>
        /// The position is in feet. The level and offset are added as the built-in parameters for
        /// an analytical node's level and its distance from the level datum.
        /// </summary>
        private void Node(long id, XYZ position, long levelId, double offset)
        {
            var node = (ReferencePoint)_document.GetElement(new ElementId(id));
            node.Position = position;
            node.AddParameter(new Parameter("Level", new ElementId(levelId), BuiltInParameter.STRUCTURAL_ANALYTICAL_NODE_LEVEL));
            node.AddParameter(new Parameter("Offset", offset, BuiltInParameter.STRUCTURAL_ANALYTICAL_NODE_DISTANCE_FROM_LEVEL_DATUM));
        }

        private string Evaluate()
        {
            // Each evaluation writes to a new temp file, so no log from an earlier call is read.
            var log = Path.GetTempFileName();
            var member = _document.GetElement(new ElementId(10L)).ToDSType(true);
            EvaluateAlignment.EvaluateLevelAlignment(new List<Revit.Elements.Element> { member }, log);
            return File.ReadAllText(log);
        }

        [Fact]
        public void ANodeAboveItsLevelIsReportedUnderThatLevel()
        {
            // Node 21 sits 0.5 ft off level 2 and so should count as not aligned.
            Node(21, new XYZ(0, 0, 10.5), 2, 0.5);

            var log = Evaluate();

            // The report is expected to give a count under the heading, group the element under
            // the level's name, and list it as category and id.
            Assert.Contains("* Elements not aligned to levels - 1", log);
            Assert.Contains("* [Level 2]:", log);
            Assert.Contains("* 1 - OST_AnalyticalMember : 10", log);
            // A misaligned node on a visible level is not also reported as hidden.
            Assert.DoesNotContain("hidden", log);
        }

        [Fact]
        public void ANodeOnAHiddenLevelIsReportedAsSuchOnly()
        {
            Node(21, new XYZ(0, 0, 10.5), 2, 0.0);
            // Level 2 is hidden only in the active view.
            _document.ActiveView.HideElements(new List<ElementId> { new ElementId(2L) });

            var log = Evaluate();

            Assert.Contains("* Elements aligned to hidden levels - 1", log);
            // The hidden-level entry replaces the not-aligned one for the same node.
            Assert.DoesNotContain("not aligned", log);
        }

        [Fact]
        public void NodesOnTheirLevelsLeaveTheLogEmpty()
        {
            Node(21, new XYZ(0, 0, 10.5), 2, 0.0);

            // With both nodes on their levels at zero offset and nothing hidden, the log is left
            // empty.
            Assert.Equal("", Evaluate());
        }
    }
}
