/*
 * Converts subelements the user picks on a loaded coordination model into terrain toposolids or
 * building direct shapes, using a cached model-space snapshot. The single selected element leads
 * to its external data type. That type must carry a reserved server ID and have exactly one
 * instance. The type's data source then keys the snapshot lookup, and its ScenarioModelType
 * property picks the conversion. The stable representation of each picked subelement is parsed
 * into an integer. That integer is used as a position in the snapshot's mesh list, and the meshes
 * found become new elements.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaData;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.FCC.SketchSelection;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using OrderData.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OrderData.Commands
{
    public class ConvertContextualDataPickSelection : BaseCommandBinding
    {
        /// <summary>
        /// Passed to the base constructor so that this handler is bound to the command with this
        /// id.
        /// </summary>
        private const string CommandIdString = "ID_CONTEXTUAL_DATA_PICK_SELECT";

        public ConvertContextualDataPickSelection(UIControlledApplication uIControlledApplication)
          : base(uIControlledApplication, CommandIdString)
        {
        }

        /// <summary>
        /// The command is offered only for an open project document; a missing document or a family
        /// document disables it.
        /// </summary>
        protected override bool IsCommandAvailable(CanExecuteEventArgs args)
        {
            Document doc = ((CommandEventArgs)args).ActiveDocument;
            return doc != null && !doc.IsFamilyDocument;
        }

        protected override void Execute(object obj, ExecutedEventArgs args)
        {
            UIApplication uiApplication = obj as UIApplication;
            if (uiApplication == null) { return; }
            UIDocument uiDoc = uiApplication.ActiveUIDocument;
            if (uiDoc?.Document == null) { return; }
            Document doc = uiDoc.Document;
            Autodesk.Revit.ApplicationServices.Application app = doc.Application;
            Selection selection = uiDoc.Selection;

            // Exactly one selected element designates the Forma coordination model (its data
            // source names a data set already present in the cached snapshot).
            ICollection<ElementId> selectedIds = selection.GetElementIds();
            // Zero or several selected elements are rejected, because the one selected element is
            // what identifies the model whose snapshot is read.
            if (selectedIds.Count != 1)
            {
                Application.PostInHouseDbgWarn("Select Items: please select exactly one element to indicate the target coordination model.");
                return;
            }
            ElementId hintElementId = selectedIds.First();

            // Any failed lookup ends here with this warning: a missing element, a type without the
            // reserved server ID, or an instance count other than one. In the last case the helper
            // has already posted its own warning, so two warnings appear.
            if (!TryFindFormaDataSource(doc, hintElementId, out string dataSource, out string dataType))
            {
                Application.PostInHouseDbgWarn("Select Items: no Forma coordination model is loaded in the active document.");
                return;
            }

            // The snapshot is found by the data source name taken from the data type. A missing
            // service, a missing entry or an empty snapshot all stop the command before the user
            // is asked to pick.
            IFormaDataModelSpaceCacheProvider cacheProvider = app.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
            if (cacheProvider == null || !cacheProvider.TryGetSnapshot(dataSource, out FormaModelSpaceSnapshot snapshot) || snapshot.IsEmpty)
            {
                Application.PostInHouseDbgWarn("Select Items: no cached Forma model-space snapshot is available; load the data first.");
                return;
            }

            // The pick is filtered using the id of the selected element.
            var filter = new TargetElementSubelementFilter(hintElementId);
            try
            {
                // PickObjects blocks until the user finishes picking. Each picked reference is
                // turned into its stable representation, and the number inside it is later used as
                // an index into snapshot.Meshes.
                List<Reference> picked = selection.PickObjects(ObjectType.Subelement, filter).ToList();
                List<int> ids = ExtractSubelementIndices(picked.Select(r => r.ConvertToStableRepresentation(doc)));
                // Picks whose representation holds no parseable number are dropped, so an empty
                // list means nothing usable was picked and the command ends silently.
                if (ids.Count == 0)
                {
                    return;
                }

                // The data type's ScenarioModelType string is mapped to a supported type. Terrain
                // and Buildings both index the same snapshot.Meshes list but create different
                // element kinds; any other type only posts a warning.
                SupportedDataType scenarioModelType = ScenarioModelTypes.ToScenarioModelType(dataType);
                if (scenarioModelType == SupportedDataType.Terrain)
                {
                    List<MeshData> meshes = SelectByIndex(snapshot.Meshes, ids);
                    if (meshes.Count == 0) { return; }
                    TerrainLoader.CreateToposolidsWithTransaction(doc, meshes, Transform.Identity, null);
                }
                else if (scenarioModelType == SupportedDataType.Buildings)
                {
                    List<MeshData> meshes = SelectByIndex(snapshot.Meshes, ids);
                    if (meshes.Count == 0) { return; }
                    // Building meshes become direct shapes in the OST_Site category.
                    GLBBuildingLoader.CreateDirectShapesWithTransaction(doc, BuiltInCategory.OST_Site, meshes);
                }
                else
                {
                    Application.PostInHouseDbgWarn($"Select Items: unsupported scenario model type '{dataType}'. Only terrain and building are supported.");
                    return;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // User cancelled the pick operation; leave the selection untouched.
            }
        }

        /// <summary>
        /// Reserved server ID that an external data type must carry to be accepted; it is compared
        /// with ExternalDataType.ServerId.
        /// </summary>
        private static readonly Guid FormaDataTypeServerId = new Guid("AA7D64A4-2C60-4F24-B7D3-5E4A9A1F3A10");

        /// <summary>
        /// Resolves the selected hint element to the owning Forma coordination model via the
        /// reserved Forma data-type server ID, and returns its data source name and data type.
        /// Returns false when the element is not (or is not uniquely) a Forma coordination model.
        /// </summary>
        private static bool TryFindFormaDataSource(Document doc, ElementId elementId, out string dataSource, out string scenarioModelType)
        {
            // Both outputs are cleared first, so every false return leaves them null.
            dataSource = null;
            scenarioModelType = null;
            if (doc == null) { return false; }
            Element element = doc.GetElement(elementId);
            if (element == null) { return false; }
            // The external data type is looked up from the element's type id, not from the
            // element's own id.
            ExternalDataType type = ExternalDataTypeManager.GetExternalDataType(doc, element.GetTypeId());
            if (type == null || type.ServerId != FormaDataTypeServerId) { return false; }
            // Exactly one instance must exist; zero or several instances give false.
            var instances = ExternalDataTypeManager.GetInstancesOfExternalDataType(doc, type);
            if (instances == null || instances.Count != 1) 
            {
                Application.PostInHouseDbgWarn("Select Items: the selected element is not an instance of a loaded Forma coordination model. Or the Forma coordination model contains multiple instances.");
                return false; }
            dataSource = type.DataSource;
            // The raw property string is returned as it is; the caller maps it to a supported
            // type.
            scenarioModelType = type.GetProperty("ScenarioModelType");
            return true;
        }

        /// <summary>
        /// Picks entries from source in the order the indices arrive, and keeps duplicates.
        /// Example: with 3 sources and indices [2, 5, -1], the result is [source[2]]; 5 and -1 are
        /// skipped. With indices [5] alone, the result is empty and a warning is posted.
        /// </summary>
        private static List<T> SelectByIndex<T>(IReadOnlyList<T> source, IReadOnlyCollection<int> indices)
        {
            var result = new List<T>();
            if (source == null) { return result; }
            foreach (int index in indices)
            {
                // Negative or too-large indices are skipped one by one and never throw.
                if (index >= 0 && index < source.Count)
                {
                    result.Add(source[index]);
                }
            }
            // The warning fires only when every index missed; partial misses are not reported.
            if (result.Count == 0 && indices.Count > 0)
            {
                Application.PostInHouseDbgWarn($"Select Items: {indices.Count} subelement(s) were picked but none mapped to a snapshot entry of type {typeof(T).Name} — nothing was converted.");
            }
            return result;
        }

        /// <summary>
        /// Extracts the numeric element id from a subelement's stable representation, which has
        /// the form "{elementGuid}:{elementId}:SUBELEMENT". Returns null if the representation
        /// does not carry a usable digit.
        /// </summary>
        private static int? ExtractSubelementId(string stableRepresentation)
        {
            // Example: "abc:42:SUBELEMENT" loses its suffix to become "abc:42". The last colon
            // sits at position 3, so the substring "42" parses to 42.
            if (string.IsNullOrEmpty(stableRepresentation) || !stableRepresentation.EndsWith(":SUBELEMENT"))
            {
                return null;
            }

            string withoutSuffix = stableRepresentation.Substring(0, stableRepresentation.Length - ":SUBELEMENT".Length);
            int lastColon = withoutSuffix.LastIndexOf(':');
            // Rejects "abc:SUBELEMENT", which has no colon left, and "abc::SUBELEMENT", whose
            // colon is last and so leaves an empty number.
            if (lastColon < 0 || lastColon == withoutSuffix.Length - 1)
            {
                return null;
            }

            string element = withoutSuffix.Substring(lastColon + 1);
            // Text that is not numeric, or is outside the int range, fails TryParse and yields
            // null.
            if (int.TryParse(element, out int id))
            {
                return id;
            }

            return null;
        }

        /// <summary>
        /// Keeps the input order and any duplicates, and silently drops representations that give
        /// no number.
        /// </summary>
        internal static List<int> ExtractSubelementIndices(IEnumerable<string> stableRepresentations)
        {
            var ids = new List<int>();
            foreach (string rep in stableRepresentations)
            {
                int? id = ExtractSubelementId(rep);
                if (id.HasValue)
                {
                    ids.Add(id.Value);
                }
            }
            return ids;
        }
    }
}
