/*
 * Creates Revit elements from the meshes chosen in a sketch selection. ProcessSelection reads the
 * model type from the context and sends terrain to CreateTerrainFromSelection and buildings to
 * CreateBuildingFromSelection; any other type, or a null context, does nothing. Both creators work
 * in a SubTransaction, so a transaction must already be open on the document, and they commit only
 * when creation produced a result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.OrderData;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.SketchSelection;
using Autodesk.Revit.UI;

namespace OrderData.Utils
{
    /// <summary>
    /// Order Data's implementation of <see cref="ISketchSelectionPostProcessor"/>.
    /// Receives sketch curve-loop points for an explicit <see cref="SupportedDataType"/> and the selected
    /// meshes.
    /// - Terrain: creates a Toposolid from the sketch boundary clipped against meshes.
    /// - Building: creates DirectShapes from the available meshes.
    /// </summary>
    internal class SketchSelectionPostProcessor : ISketchSelectionPostProcessor
    {
        public async Task ProcessSelection(IList<IList<XYZ>> curveLoopPoints, SketchSelectionContext? context)
        {
            // The work runs inside ExecuteInApiContext and uses the active document of the UI
            // application it supplies.
            await OrderDataApp.ApiContextAccessor.ExecuteInApiContext(uiApp =>
            {
                var modelType = context?.ScenarioModelType;
                var doc = uiApp.ActiveUIDocument.Document;
                switch (modelType)
                {
                    case SupportedDataType.Terrain:
                        CreateTerrainFromSelection(doc, context.SelectedMeshes, curveLoopPoints);
                        break;
                    case SupportedDataType.Buildings:
                        CreateBuildingFromSelection(doc, context.SelectedMeshes);
                        break;
                }
            });
        }

        private void CreateTerrainFromSelection(
            Document doc,
            IList<MeshData> selectedMeshes,
            IList<IList<XYZ>> curveLoopPoints)
        {
            if (selectedMeshes == null)
                return;

            // Convert the selected meshes into triangle meshes.
            var triMeshes = new List<FormaTriangleMesh>();
            foreach (var meshData in selectedMeshes)
            {
                // Meshes without points or triangles are skipped, and triangle indices are cast to
                // int for FormaTriangleMesh.
                if (meshData?.Points == null || meshData.Triangles == null)
                    continue;
               
                var triangles = meshData.Triangles.Select(t => (int)t).ToList();
                triMeshes.Add(new FormaTriangleMesh(meshData.Points, triangles));
            }

            if (triMeshes.Count == 0)
                return;

            var curveLoops = new List<CurveLoop>();
            foreach (var sketch in curveLoopPoints)
            {
                if (sketch == null || sketch.Count < 3)
                    continue;
                var curveLoop = new CurveLoop();
                for (int i = 0; i < sketch.Count; i++)
                {
                    // The modulo closes each loop: four points give edges 0-1, 1-2, 2-3 and 3-0.
                    // Sketches with fewer than three points were skipped above because they cannot
                    // enclose an area.
                    curveLoop.Append(Line.CreateBound(sketch[i], sketch[(i + 1) % sketch.Count]));
                }
                curveLoops.Add(curveLoop);
            }

            if (curveLoops.Count == 0)
                return;

            var filter = new FilteredElementCollector(doc);
            // The first ToposolidType and the first Level found are used; if either is missing,
            // the terrain is not created and a debug warning is posted.
            var type = filter.OfClass(typeof(ToposolidType)).OfType<ToposolidType>().FirstOrDefault();

            var lvlFilter = new FilteredElementCollector(doc);
            var lvl = lvlFilter.OfClass(typeof(Level)).OfType<Level>().FirstOrDefault();
            if (type == null || lvl == null)
            {
                Application.PostInHouseDbgWarn("Sketch Area: no ToposolidType or Level available in the document.");
                return;
            }

            using var sub = new SubTransaction(doc);
            sub.Start();
            var createdFromFormaTerrain = Toposolid.CreateFromFormaTerrain(doc, triMeshes, curveLoops, type.Id, lvl.Id);
            // A null result from CreateFromFormaTerrain rolls the subtransaction back.
            if (createdFromFormaTerrain is not null)
                sub.Commit();
            else
                sub.RollBack();
        }

        private void CreateBuildingFromSelection(Document doc, IList<MeshData> selectedMeshes)
        {
            if (selectedMeshes == null || selectedMeshes.Count == 0)
                return;

            using var sub = new SubTransaction(doc);
            sub.Start();
            // Buildings go into the Site category, and the subtransaction is rolled back unless at
            // least one DirectShape was created.
            var result = GLBBuildingLoader.CreateDirectShapes(doc, BuiltInCategory.OST_Site, selectedMeshes);
            if (result == ConvertResult.Succeeded)
                sub.Commit();
            else
                sub.RollBack();
        }
    }
}
