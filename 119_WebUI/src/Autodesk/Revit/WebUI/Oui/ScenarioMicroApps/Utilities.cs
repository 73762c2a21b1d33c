/*
 * Provides shared helpers for the scenario micro apps: mapping data-type flags and representation
 * names, sending new-window requests to the system browser, deciding when a micro app must be
 * disabled, and converting attribution JSON into material parameter values. The kill switch is
 * read in two steps. KillSwitchHideButtonsHandler.Handle fetches the cloud configuration value off
 * the calling thread and raises an external event on the captured dispatcher. Its Execute then
 * caches that value before IsFormaConnectedClientDisabled checks it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Newtonsoft.Json;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps {

public class Utilities {
    public static readonly SupportedDataType DefaultSupportedDataTypes = SupportedDataType.Terrain | SupportedDataType.Buildings | SupportedDataType.Parcels | SupportedDataType.Roads;

    public const string VIEW_3D_REP = "autodesk.aec.forma:representation-viewable-3d-1.0.0";
    public const string TERRAIN_SURFACE_REP = "autodesk.aec:component.terrainSurface-1.0.0";
    public const string PARCEL_REP_TYPE_ID = "autodesk.aec:parcel-1.0.0";
    public const string ROAD_REP_TYPE_ID = "autodesk.aec:formaRoad-1.0.0";

    private const string TERRAIN_DATA_TYPE = "terrain";
    private const string BUILDINGS_DATA_TYPE = "buildings";
    private const string PARCEL_DATA_TYPE = "site_boundaries";
    private const string ROAD_DATA_TYPE = "roads";
    private const string VEGETATION_DATA_TYPE = "trees";

    /// <summary>
    /// Only these four flags have strings, and VEGETATION_DATA_TYPE is not entered, so
    /// GetSupportedDataTypes never returns it.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<SupportedDataType, string> DataTypeToStringMap = new System.Collections.Generic.Dictionary<SupportedDataType, string>
        {
            { SupportedDataType.Terrain, TERRAIN_DATA_TYPE },
            { SupportedDataType.Buildings, BUILDINGS_DATA_TYPE},
            { SupportedDataType.Parcels, PARCEL_DATA_TYPE},
            { SupportedDataType.Roads, ROAD_DATA_TYPE}
        };

    /// <summary>
    /// Returns the string of each mapped flag set in types. DefaultSupportedDataTypes gives four
    /// strings, and a value with only Vegetation set gives an empty array.
    /// </summary>
    public static string[] GetSupportedDataTypes(SupportedDataType types) {
        return DataTypeToStringMap.Where(kvp => types.HasFlag(kvp.Key)).Select(kvp => kvp.Value).ToArray();
    }
    public static SupportedDataType GetScenarioModelType(ScenarioRepresentation representation) {
        if (representation == null || string.IsNullOrEmpty(representation.Name)) {
            return SupportedDataType.None;
        }

        // Checks run in this order with case-sensitive substring matches, so the first match wins:
        // a name containing both tile and buildingRepresentation is Terrain.
        if (representation.Name.Contains("tile") || representation.Name.Contains("terrainRepresentation")) {
            return SupportedDataType.Terrain;
        }
        if (representation.Name.Contains("buildingRepresentation")) {
            return SupportedDataType.Buildings;
        }
        if (representation.Name.Contains("roadRepresentation")) {
            return SupportedDataType.Roads;
        }
        if (representation.Name.Contains("parcelRepresentation")) {
            return SupportedDataType.Parcels;
        }
        if (representation.Name.Contains("treeRepresentation"))
        {
            return SupportedDataType.Vegetation;
        }
        return SupportedDataType.None;
    }

    public static void OpenInDefaultBrowser(NewWindowRequestedEventArgs args) {
        if (args == null) {
            return;
        }

        // Only absolute http or https URIs are opened, through the shell, so the default browser
        // handles them. Relative paths and other schemes are dropped.
        string target = args.Uri;
        if (Uri.TryCreate(target, UriKind.Absolute, out Uri uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
            Process.Start(new ProcessStartInfo() {
                FileName = uri.AbsoluteUri,
                UseShellExecute = true
            });
        }

        // Set for every non-null request, including the ones dropped above.
        args.Handled = true;
    }

    public static bool IsInEditMode(Document doc) {
        return BrowserUtility.IsInSketchMode(doc)
            || BrowserUtility.IsInEditMode(doc)
            || BrowserUtility.IsInGroupEditMode(doc)
            || BrowserUtility.IsInAssemblyEditMode(doc)
            || BrowserUtility.IsInStairsEditMode(doc)
            || BrowserUtility.AnyActiveCommandRunning();
    }

    public static void SetCachedKillSwitchValue(bool value) {
        FormaConnectedClientOptions.SetRevitConfigFileValue("FCCTechPreviewKillSwitch", value);
    }

    public static bool IsFormaConnectedClientDisabled(Application application) {
        // The DiscoveryLT product always counts as disabled. Otherwise the result depends on the
        // stored kill switch option, which SetCachedKillSwitchValue writes under the same key.
        return (application != null && application.Product == ProductType.DiscoveryLT) || FormaConnectedClientOptions.IsOptionSet("FCCTechPreviewKillSwitch");
    }

    /// <summary>
    /// External event handler that applies the cloud kill switch value in the Revit API context,
    /// then runs the supplied hide action when the client ends up disabled.
    /// </summary>
    public class KillSwitchHideButtonsHandler : IExternalEventHandler
    {
        private Application App;
        private Action ActionFunc;
        private bool IsDisabledInConfig;

        public static void Handle(Autodesk.Revit.ApplicationServices.Application app, string name, Action actionFunc)
        {
            var fccUtilsExternalEventHandler = new KillSwitchHideButtonsHandler
            {
                App = app,
                Name = name,
                ActionFunc = actionFunc
            };
            ExternalEvent externalEvent = ExternalEvent.Create(fccUtilsExternalEventHandler);
            // The dispatcher is captured before Task.Run because, inside the task,
            // CurrentDispatcher would belong to the thread-pool thread and not to the calling
            // thread.
            var mainDispatcher = Dispatcher.CurrentDispatcher;
            Task.Run(async () =>
            {
                // The config value is stored on the handler before the event is raised, so Execute
                // reads it only after it is set.
                fccUtilsExternalEventHandler.IsDisabledInConfig = await IsFCCDisabledInConfigFileAsync(app);
                await fccUtilsExternalEventHandler.RaiseEventAsync(mainDispatcher, externalEvent);
            });
        }

        public async Task RaiseEventAsync(Dispatcher mainDispatcher, ExternalEvent externalEvent)
        {
            // Raise is marshalled onto the captured dispatcher, with journal comments around it.
            // An ApplicationException from Raise is reported as a debug warning instead of
            // escaping.
            await mainDispatcher.InvokeAsync(() =>
            {
                try
                {
                    App.WriteJournalComment("KillSwitchHideButtonsHandler:Raising: " + Name, true);
                    externalEvent.Raise();
                    App.WriteJournalComment("KillSwitchHideButtonsHandler:Raised: " + Name, true);
                }
                catch (Autodesk.Revit.Exceptions.ApplicationException e)
                {
                    Application.PostInHouseDbgWarn("FCCUtilsExternalEventHandler: Unexpected error during external event handling. " + e.Message, "Jordan Lee",
                        "02/02/2026");
                }
            });
        }

        public void Execute(UIApplication uiapp)
        {
            try
            {
                App.WriteJournalComment("KillSwitchHideButtonsHandler:Executing: " + Name, true);
                // Caching must come before the check, because IsFormaConnectedClientDisabled reads
                // the stored option and not IsDisabledInConfig.
                SetCachedKillSwitchValue(IsDisabledInConfig);
                if (IsFormaConnectedClientDisabled(App)) {
                    ActionFunc();
                }
                App.WriteJournalComment("KillSwitchHideButtonsHandler:Executed: " + Name, true);
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                Application.PostInHouseDbgWarn("FCCUtilsExternalEventHandler: Unexpected error during external event handling. " + e.Message, "Jordan Lee",
                    "02/02/2026");
            }
        }

        public string GetName() => Name;
        private string Name = "";
    }

    public static async Task<bool> IsFCCDisabledInConfigFileAsync(Application application)
    {
        try
        {
            // Any exception, including the one from awaiting a null task when the application or
            // service is missing, falls through to false.
            return await application?.GetInternalExtendedApiService<ICloudConfigurationProvider>()?
                .GetFCCTechPreviewKillSwitchAsync();
        }
        catch (Exception)
        {
        }

        return false;
    }

    public static bool ShouldDisableMicroApp(Document doc)
    {
        // Family documents, read-only documents, any edit mode and any running command all disable
        // the micro app.
        return doc.IsFamilyDocument || doc.IsReadOnly || IsInEditMode(doc);
    }

    /// <summary>
    /// Converts an attribution JSON string into Revit built-in parameters.
    /// </summary>
    public static IDictionary<BuiltInParameter, string> ConvertAttributionParameters(string attributionJSONString) {
        // Every failure path posts a debug warning and returns null. Callers get a dictionary only
        // when all three values are present.
        if (string.IsNullOrEmpty(attributionJSONString)) {
            Application.PostInHouseDbgWarn("Attribution JSON string is empty.", "Sam Porter", "Jan/22/2026");
            return null;
        }
        List<AttributionDataItem> dataItemList = null;
        
        try {
            // Malformed JSON, or JSON that is not an array, throws and is treated the same as a
            // null result.
            dataItemList = JsonConvert.DeserializeObject<List<AttributionDataItem>>(attributionJSONString);
        }
        catch (Exception) {
            dataItemList = null;
        }
        
        if (dataItemList == null) {
            Application.PostInHouseDbgWarn($"Can not deserialize json string: \"{attributionJSONString}\"", "Sam Porter", "Jan/22/2026");
            return null;
        }

        if (!dataItemList.Any()) {
            Application.PostInHouseDbgWarn($"No attributions found in json string: \"{attributionJSONString}\"", "Sam Porter", "Jan/22/2026");
            return null;
        }

        // Only the first item is used, and further attributions in the array are ignored. A JSON
        // null as the first element is caught below.
        var attributionItem = dataItemList.FirstOrDefault();
        if (attributionItem == null) {
            Application.PostInHouseDbgWarn($"A null attribution is found in json string: \"{attributionJSONString}\"", "Sam Porter", "Jan/22/2026");
            return null;
        }

        // MATERIAL_URL prefers licenseUrl and falls back to termsAndConditionsUrl. With an empty
        // licenseUrl and a terms URL of "t", it gets "t".
        var parameters = new Dictionary<BuiltInParameter, string> {
            { BuiltInParameter.MATERIAL_COMPANY, attributionItem.LongAttribution },
            { BuiltInParameter.MATERIAL_URL, (!string.IsNullOrEmpty(attributionItem.LicenseUrl) ? attributionItem.LicenseUrl : attributionItem.TermsAndConditionsUrl) },
            { BuiltInParameter.MATERIAL_WEBSITE, attributionItem.ProviderUrl }
        };

        // If any of the three values is null or empty, the warning lists every such key joined by
        // commas, and no parameters are returned.
        var emptyParameters = parameters.Where(kvp => string.IsNullOrEmpty(kvp.Value));
        if (emptyParameters.Any())
        {
            var emptyStr = string.Join(',', emptyParameters.Select(kvp => kvp.Key.ToString()));
            Application.PostInHouseDbgWarn($"Empty parameters: \"{emptyStr}\" found in json string: \"{attributionJSONString}\"", "Sam Porter", "Jan/22/2026");
            return null;
        }

        return parameters;
    }
}

}
