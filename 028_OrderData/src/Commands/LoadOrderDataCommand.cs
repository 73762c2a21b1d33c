/*
 * Brings ordered contextual data into the active project document: terrain, buildings, roads and
 * trees. In normal use the user signs in if needed and orders data in a window, and the downloaded
 * file is loaded. A debug flag instead lets the user pick one local file of a chosen kind. Terrain
 * is handled first. A .glb or .csv file is loaded as a toposolid, which yields the terrain element
 * id and the offset transform that later loaders receive. Without such a file, an existing
 * toposolid is used as host. JSON files are classified by JosnContentSelector and sent to the
 * building, road or tree loader. All loaders run inside one transaction group that is assimilated
 * at the end.
 */
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;
using OrderData.ADP;
using OrderData.UI;
using OrderData.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Timers;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace OrderData.Commands
{
    /// <summary>
    /// Classifies one JSON file as parcel, building, tree, road or unknown. The whole result is
    /// fixed in the constructor, and the getters only return stored values.
    /// </summary>
    internal class JosnContentSelector
    {
        // Content types supported for JSON files
        public enum ContentType
        {
            Building,
            Tree,
            Road,
            Parcel,
            Unknown
        }

        /// <summary>
        /// Stays Unknown when the feature collection is empty or its first feature is null.
        /// </summary>
        ContentType m_type;
        /// <summary>
        /// Set together with m_attrJsonContent only for parcel content; both stay null for any
        /// other type.
        /// </summary>
        string m_geoJsonContent;
        string m_attrJsonContent;

        public JosnContentSelector(string jsonFilePath)
        {
            m_type = ContentType.Unknown;
            // The whole file is read into memory once and parsed with two different JSON libraries
            // in turn.
            string content = File.ReadAllText(jsonFilePath);

            // Try to parse as ContextualModels schema first (parcel detection)
            var contextualModels = System.Text.Json.JsonSerializer.Deserialize<OrderData.Utils.JsonSchema.ScenarioRootInfo>(content);
            if (contextualModels?.Models != null)
            {
                bool isParcel = false;
                // The first model that has a representation named exactly "parcelRepresentation"
                // wins. The ToString forms of its Geolocation and Attributions are stored.
                foreach (var model in contextualModels.Models)
                {
                    if (model.Representations.Count > 0)
                    {
                        foreach (var rep in model.Representations)
                        {
                            string repType = rep.Name;
                            if(repType =="parcelRepresentation")
                            {
                                isParcel = true;
                                m_geoJsonContent = model.Geolocation.ToString();
                                m_attrJsonContent = model.Attributions.ToString();
                                break;
                            }
                        }
                        // Ends the outer loop too, so later models are never examined.
                        if (isParcel)
                            break;
                    }
                }

                if (isParcel)
                {
                    m_type = ContentType.Parcel;
                    return;
                }
            }

            // Try to parse as GeoJSON FeatureCollection (building, tree, or road)
            var featureCollection = JsonConvert.DeserializeObject<FeatureCollection>(content)!;
            // An empty feature list leaves the type Unknown and posts a warning.
            if (featureCollection.Features.Count == 0)
            {
                Application.PostInHouseDbgWarn("No feature in the json file");               
                return;
            }
            var firstFeature = featureCollection.Features[0];
            if (firstFeature == null)
            {
                Application.PostInHouseDbgWarn("No feature found in the json file");
                return;
            }

            // Only the first feature's properties decide the type for the whole file.
            var properties = firstFeature.Properties;
            // The key test ignores case through ToUpper and matches any key containing BUILDING,
            // such as "building" or "building:levels".
            var param = properties.FirstOrDefault(prop => prop.Key.ToUpper().Contains("BUILDING"));
            // With no match, FirstOrDefault returns a default KeyValuePair whose Key is null. The
            // null check tells that case apart from a real match.
            if (param.Key != null && param.Key.ToUpper().Contains("BUILDING"))
            {
                m_type = ContentType.Building;
                return;
            }

            // Detect trees by the NATURAL=TREE property
            foreach (var prop in properties)
            {
                // Both key and value must match, ignoring case. Example: "natural":"Tree" gives
                // Tree, while "natural":"wood" falls through to Road.
                if (prop.Key != null && prop.Key.ToUpper() == "NATURAL" && prop.Value != null && prop.Value.ToString().ToUpper() == "TREE")
                {
                    m_type = ContentType.Tree;
                    return;
                }
            }

            // Default to Road
            m_type = ContentType.Road;
        }

        public ContentType GetContentType() { return m_type; }
        public string GetGeoJsonContent() { return m_geoJsonContent; }
        public string GetAttrJsonContent() { return m_attrJsonContent; }
    }

    /// <summary>
    /// Command that orders contextual data and loads it into the active document.
    /// </summary>
    public class LoadOrderDataCommand : BaseCommandBinding
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LoadOrderDataCommand(UIControlledApplication application)
          : base(application, s_orderDataCommandId)
        {
        }

        /// <summary>
        /// Returns the chosen file's path, or string.Empty (not null) when the dialog is not
        /// confirmed.
        /// </summary>
        private string PickOrderDataFile(string dialogTitle, string filter)
        {
            var fileDlg = new FileOpenDialog(filter);
            fileDlg.Title = dialogTitle;
            if (fileDlg.Show() != ItemSelectionDialogResult.Confirmed)
            {
                return string.Empty;
            }
            return fileDlg.GetSelectedModelPath().GetPath();
        }

        /// <summary>
        /// Command Executed method.
        /// </summary>
        /// <param name="obj">Revit Application As in input parameter.</param>
        /// <param name="args">Revit Event Arguments.</param>
        protected override void Execute(Object obj, ExecutedEventArgs args)
        {
            UIApplication uiApplication = obj as UIApplication;
            if (uiApplication == null) { return; }
            string terrainFile = null;
            string buildingFile = null;
            string roadFile = null;
            string treeFile = null;
            List<string> paths = new List<string>();
            // This debug flag switches between manual local-file picking and the normal order
            // workflow.
            bool isManualMode = Application.IsDebugModeSet("EnableManualSelectingOrderedData");
            if(isManualMode)
            {
                TaskDialog td = new TaskDialog("Pick data types");
                td.MainInstruction = "Which data type would you like to pick?";
                td.TitleAutoPrefix = false;
                td.CommonButtons = TaskDialogCommonButtons.Cancel;
                td.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "Terrain");
                td.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "Building");
                td.AddCommandLink(TaskDialogCommandLinkId.CommandLink3, "Road");
                td.AddCommandLink(TaskDialogCommandLinkId.CommandLink4, "Planting (Tree)");
                td.DefaultButton = TaskDialogResult.Cancel;

                // Only one command link can be chosen, so at most one of the four file variables
                // is set in each run.
                var res = td.Show();
                if (res == TaskDialogResult.Cancel)
                {
                    return;
                }
                switch (res)
                {
                    case TaskDialogResult.CommandLink1:
                        // The terrain filter also accepts .json, although the title names only glb
                        // and csv.
                        terrainFile = PickOrderDataFile("Select Terrain File (glb or csv)", "Order Data Files (*.glb, *.json, *.csv)|*.glb;*.json;*.csv");
                        break;
                    case TaskDialogResult.CommandLink2:
                        buildingFile = PickOrderDataFile("Select Building File (glb or geojson)", "Order Data Files (*.glb, *.json, *.geojson)|*.glb;*.json;*.geojson");
                        break;
                    case TaskDialogResult.CommandLink3:
                        roadFile = PickOrderDataFile("Select Road File (geojson)", "Order Data Files (*.json, *.geojson)|*.json;*.geojson");
                        break;
                    case TaskDialogResult.CommandLink4:
                        treeFile = PickOrderDataFile("Select Planting (Tree) (geojson)", "Order Data Files (*.json, *.geojson)|*.json;*.geojson");
                        break;
                    default:
                        Application.PostInHouseDbgWarn("Unexpected command link result");
                        return;
                };
            }
            else
            {
                // Check and ensure login succeeded
                AdWebServicesBase awsBase = AdWebServicesBase.GetInstance();
                // A sign-in is started when the user is not logged in or the login has expired.
                // Execution then continues to the order window.
                if (!awsBase.IsLoggedIn() || awsBase.IsLoginExpired())
                {
                    AdWebServicesBaseUI awsBaseUi = AdWebServicesBaseUI.GetInstance();
                    awsBaseUi.Login();

                }
                OrderDataWindow orderDataGenerator = new OrderDataWindow(uiApplication, string.Empty);
                // ShowDialog returns bool?, so both false and null count as cancel.
                if (orderDataGenerator.ShowDialog() != true)
                {
                    return;
                }

                // Only this one downloaded path is ever added, so paths holds at most one entry.
                string absolutePathFilename = orderDataGenerator.GetLocalPath();
                if (string.IsNullOrEmpty(absolutePathFilename))
                {
                    return;
                }
                paths.Add(absolutePathFilename);
            }

            // The group gathers every loader's transactions so that they can be assimilated into
            // one undo step. Any return inside this block skips Assimilate.
            using (var ts = new TransactionGroup(((CommandEventArgs)args).ActiveDocument, "Order contextual data"))
            {
                if (ts.Start() != TransactionStatus.Started)
                {
                    return;
                }
                string parseableFile = string.Empty;
                if (isManualMode)
                {
                    parseableFile = terrainFile;
                }
                else
                {
                    // In normal mode the terrain source is the first path ending in .glb or .csv.
                    // Example: for ["x.json"] FirstOrDefault gives null, which selects the
                    // existing-toposolid branch below.
                    parseableFile = paths.FirstOrDefault(file => Path.GetExtension(file) == ".glb" || Path.GetExtension(file) == ".csv");
                }
                Document doc = ((CommandEventArgs)args).ActiveDocument;
                ElementId terrainElementId = ElementId.InvalidElementId;
                Transform offsetTransform = null;
                // Without a terrain file, the first toposolid in the document becomes the host and
                // offsetTransform stays null for the later loaders. With no toposolid at all, the
                // command stops.
                if (parseableFile == null)
                {
                    var terrain = new FilteredElementCollector(doc).OfClass(typeof(Toposolid)).OfType<Toposolid>().FirstOrDefault();
                    if(terrain == null)
                    {
                        return;
                    }
                    terrainElementId = terrain.Id;
                }
                else
                {
                    // This object goes to the terrain loader and then to the building, road and
                    // tree loaders.
                    offsetTransform = new Transform();
                    // Time the elapsed creation time. Put timer a bit higher as to ignore all failures that happen due other reasons
                    var stopwatch = Stopwatch.StartNew();
                    bool isParsingAsProperty = Application.IsDebugModeSet("ParseGLBAsPropertyLines");
                    // Skip loading terrain when the GLB is to be parsed as property lines
                    var result = isParsingAsProperty ? Result.Succeeded :  TerrainLoader.Load(doc, parseableFile, offsetTransform, ref terrainElementId) == Utils.ConvertResult.Succeeded ? Result.Succeeded : Result.Failed;
                    stopwatch.Stop();

                    if (isManualMode == false)
                    {
                        // In normal mode the downloaded file is deleted after the terrain load,
                        // whether it succeeded or not. Files the user picked in manual mode are
                        // kept.
                        File.Delete(parseableFile);
                    }
                    if (Application.IsDebugModeSet("EnableCollectingOrderDataStatistics"))
                    {
                        // Statistics are written before the failure check, so failed loads are
                        // recorded too.
                        Utils.OrderDataAnalytics.Instance.RecordCreationStatus(result == Result.Succeeded ? "Success" : "Failure");

                        // Record the creation time in seconds.
                        Utils.OrderDataAnalytics.Instance.RecordCreationTime(stopwatch.Elapsed.TotalMilliseconds / 1000.0);
                        Utils.OrderDataAnalytics.Instance.WriteToLocalCSV("OrderDataAnalytics.csv");
                    }

                    // A failed terrain load stops everything else, since the other loaders depend
                    // on the terrain element id.
                    if (result != Result.Succeeded)
                    {
                        return;
                    }
                }

                if (isManualMode)
                {                    
                    if (buildingFile != null)
                    {
                        string fileExtension = Path.GetExtension(buildingFile);
                        // The ".json" and ".geojson" extensions go to the GeoJSON loader, compared
                        // case-insensitively; anything else goes to the GLB loader.
                        if (string.Equals(fileExtension, ".json", StringComparison.OrdinalIgnoreCase) || string.Equals(fileExtension, ".geojson", StringComparison.OrdinalIgnoreCase))
                        {
                            var result = GeoJSONBuildingLoader.Load(doc, terrainElementId, offsetTransform, buildingFile);
                            if (result != Result.Succeeded)
                            {
                                return;
                            }
                        }
                        else
                        {
                            // Try to load glb as building geometry
                            var result = GLBBuildingLoader.Load(doc, buildingFile, Transform.Identity);
                            if (result != Utils.ConvertResult.Succeeded)
                            {
                                return;
                            }
                        }
                    }
                    // Only one manual file is set, so at most one of these loaders runs. Its
                    // failure returns before Assimilate.
                    if (roadFile != null)
                    {
                        var result = RoadLoader.Load(doc, terrainElementId, offsetTransform, roadFile);
                        if (result != Result.Succeeded)
                        {
                            return;
                        }
                    }
                    if (treeFile != null)
                    {
                        var result = TreeLoader.Load(doc, terrainElementId, offsetTransform, treeFile);
                        if (result != Result.Succeeded)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // Automatically select the first of each content type in a geojson selection and convert
                    foreach (var path in paths)
                    {
                        // Only an exact ".json" extension is handled here; a .glb or .csv path was
                        // already used for terrain above.
                        string fileExtension = Path.GetExtension(path);
                        
                        // Handle JSON/GeoJSON files - these can contain Building, Tree, or Road content
                        if (fileExtension == ".json")
                        {
                            // The constructor reads and parses the file again from disk.
                            JosnContentSelector jsonContentSelector = new JosnContentSelector(path);
                            JosnContentSelector.ContentType contentType = jsonContentSelector.GetContentType();
                            
                            // Only Building, Road and Tree content is loaded; Parcel and Unknown
                            // fall through and nothing is created for them.
                            if (contentType == JosnContentSelector.ContentType.Building)
                            {
                                var result = GeoJSONBuildingLoader.Load(doc, terrainElementId, offsetTransform, path);
                                if (result != Result.Succeeded)
                                {
                                    return;
                                }
                            }
                            else if (contentType == JosnContentSelector.ContentType.Road)
                            {
                                var result = RoadLoader.Load(doc, terrainElementId, offsetTransform, path);
                                if (result != Result.Succeeded)
                                {
                                    return;
                                }
                            }
                            else if (contentType == JosnContentSelector.ContentType.Tree)
                            {
                                var result = TreeLoader.Load(doc, terrainElementId, offsetTransform, path);
                                if (result != Result.Succeeded)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                // Assimilate merges the group's transactions into one; if that does not commit,
                // the group is rolled back.
                if (ts.Assimilate() != TransactionStatus.Committed)
                {
                    ts.RollBack();
                }
            }

        }

        /// <summary>
        ///  Command event is triggered when the command begins to execute.
        ///  Override this method to set up conditions for command execution and tooltip control.
        /// </summary>
        /// <param name="args">CanExecuteEventArgs args</param>
        protected override bool IsCommandAvailable(CanExecuteEventArgs args)
        {
            // Same availability rule as the pick command: a project document must be active.
            Document doc = ((CommandEventArgs)args).ActiveDocument;
            return doc != null && doc.IsFamilyDocument == false;
        }

        /// <summary>
        /// The command id
        /// </summary>
        public static string s_orderDataCommandId = "ID_ORDER_CONTEXTUAL_DATA";
    }
}
