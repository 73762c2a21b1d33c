/*
 * Checks the terrain path of the sketch selection post-processor from start to end. A JSON model
 * with one level and one toposolid type is opened and made active, and the add-in is started. Then
 * a sketch that encloses a single triangle mesh is processed inside a committed transaction, and
 * the test expects exactly one Toposolid in the document.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.OrderData;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.SketchSelection;
using Autodesk.Revit.UI;
using OrderData.Utils;
using Xunit;

namespace OrderData.Tests
{
    public class SketchSelectionTests
    {
        [Fact]
        public void TerrainSketchSelectionCreatesAToposolid()
        {
            string model = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            // The model holds no Toposolid beforehand, so the single one counted at the end must
            // come from the processor.
            File.WriteAllText(model, @"{""title"":""Site"",""elements"":[{""id"":2,""class"":""Level"",""name"":""Level 1""},{""id"":3,""class"":""ToposolidType"",""name"":""Terrain""}]}");
            var app = new Application();
            var uiApp = new UIApplication(app);
            Document doc = uiApp.OpenAndActivateDocument(model).Document;
            // Start-up has to succeed before processing, because it runs on the same application.
            Assert.Equal(Result.Succeeded, new OrderDataApp().OnStartup(new UIControlledApplication(app)));

            var mesh = new MeshData { Points = new List<XYZ> { new XYZ(0, 0, 0), new XYZ(10, 0, 0), new XYZ(0, 10, 1) }, Triangles = new List<uint> { 0, 1, 2 } };
            // The square from -1 to 11 encloses all three mesh points, whose coordinates lie
            // between 0 and 10.
            var sketch = new List<IList<XYZ>> { new List<XYZ> { new XYZ(-1, -1, 0), new XYZ(11, -1, 0), new XYZ(11, 11, 0), new XYZ(-1, 11, 0) } };
            var context = new SketchSelectionContext { ScenarioModelType = SupportedDataType.Terrain, SelectedMeshes = new List<MeshData> { mesh } };
            using (var t = new Transaction(doc, "sketch"))
            {
                t.Start();
                // Processing runs inside RunInAPIContext and is waited on synchronously within the
                // open transaction, so its elements are in place before Commit.
                app.RunInAPIContext(() => new SketchSelectionPostProcessor().ProcessSelection(sketch, context)).GetAwaiter().GetResult();
                t.Commit();
            }

            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Toposolid)).OfType<Toposolid>());
        }
    }
}
