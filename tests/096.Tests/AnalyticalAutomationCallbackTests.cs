/*
 * Drives the callback that the analytical-automation add-in registers at OnStartup, against a
 * model written to a temp file as JSON with one level (id 1) and one structural framing instance
 * (id 7). The constructor points the scripts folder at the test data before startup, and Dispose
 * calls OnShutdown. Each test fetches the callback from AnalyticalAutomationService. The callback
 * reads tolerance parameters from the graph found in the scripts folder and then runs the
 * physical-to-analytical graph on chosen elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AnalyticalAutomationTools;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;

namespace AnalyticalAutomationTools.Tests
{
    /// <summary>
    /// The host's analytical-automation commands call the callback the add-in registers; its graphs
    /// run through the graph player in this process, on the document the callback is given.
    /// </summary>
    public class AnalyticalAutomationCallbackTests : IDisposable
    {
        private readonly AnalyticalAutomationApplication _addIn = new AnalyticalAutomationApplication();
        private readonly UIControlledApplication _uiApp;
        private readonly Document _document;

        public AnalyticalAutomationCallbackTests()
        {
            var application = new Application();
            _uiApp = new UIControlledApplication(application);
            var model = Path.GetTempFileName();
            File.WriteAllText(model, @"{""elements"": [
                {""id"": 1, ""class"": ""Level"", ""category"": ""OST_Levels"", ""name"": ""Level 1"", ""properties"": {""Elevation"": 10}},
                {""id"": 7, ""class"": ""FamilyInstance"", ""category"": ""OST_StructuralFraming"", ""location"": [[0, 0, 9.9], [16, 0, 9.9]]}]}");
            _document = application.OpenDocumentFile(model);
            // Set before OnStartup. The last test changes it after startup and sees the change, so
            // the folder is consulted when the callback is called.
            PathDynamoScriptInput.ScriptsFolder = Path.Combine(AppContext.BaseDirectory, "data");
            _addIn.OnStartup(_uiApp);
        }

        public void Dispose() => _addIn.OnShutdown(_uiApp);

        [Fact]
        public void RegisteredCallbackReadsTolerancesAndRunsThePhysicalToAnalyticalGraph()
        {
            var callback = AnalyticalAutomationService.GetCallback();

            // With the graph present the out flag comes back false: thickness is not taken from
            // the layer.
            var tolerances = callback.GetToleranceParams(_document, out bool thicknessFromLayer);

            Assert.False(thicknessFromLayer);
            // Five tolerances in this fixed order, each paired with the value on the next line;
            // the last, InPlanPanels, has the range 0.05 to 1.0.
            Assert.Equal(new[] { ToleranceType.InPlan, ToleranceType.ColumnsWalls, ToleranceType.Floors, ToleranceType.Beams, ToleranceType.InPlanPanels }, tolerances.Select(t => t.Type));
            Assert.Equal(new[] { 0.5, 1.0, 1.5, 2.0, 0.25 }, tolerances.Select(t => t.Value));
            Assert.Equal((0.05, 1.0), (tolerances[4].MinValue, tolerances[4].MaxValue));

            // The returned list can be edited and handed back; the run takes the tolerances from
            // its argument.
            tolerances[0].Value = 0.75;
            // Only the framing element (id 7) is selected; a successful run adds exactly one
            // analytical member to the document.
            var ran = callback.RunPhysicalToAnalyticalScript(_document, new HashSet<ElementId> { new ElementId(7L) }, tolerances, true);

            Assert.True(ran);
            Assert.Single(new FilteredElementCollector(_document).OfClass(typeof(AnalyticalMember)));
        }

        [Fact]
        public void ANearZeroToleranceStopsTheRunBeforeTheGraph()
        {
            var callback = AnalyticalAutomationService.GetCallback();
            // 1e-12 lies inside the range 0 to 1 yet counts as near zero, so the run returns false
            // without running the graph.
            var tolerances = new List<ToleranceParam> { new ToleranceParam(1e-12, 0, 1, ToleranceType.Beams) };

            Assert.False(callback.RunPhysicalToAnalyticalScript(_document, new HashSet<ElementId> { new ElementId(7L) }, tolerances, true));
        }

        [Fact]
        public void WithoutTheGraphTheTolerancesAreEmptyAndThicknessComesFromTheLayer()
        {
            // A folder without the graph: no tolerances are read and thickness falls back to the
            // layer.
            PathDynamoScriptInput.ScriptsFolder = Path.Combine(AppContext.BaseDirectory, "no-scripts");

            var tolerances = AnalyticalAutomationService.GetCallback().GetToleranceParams(_document, out bool thicknessFromLayer);

            Assert.Empty(tolerances);
            Assert.True(thicknessFromLayer);
        }
    }
}
