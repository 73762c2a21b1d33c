/*
 * Turns a JSON ownership-transfer payload into Revit elements and reports whether that worked.
 * Convert runs ConvertImpl and sends its boolean outcome to the data collector. ConvertImpl
 * deserializes the payload and requires representations, geolocation and attributions to be
 * present. It then chooses one loader, preferring a terrain surface over a building. That loader
 * must parse, pass CanConvert and download before Load runs against the active document inside the
 * API context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using OrderData.Utils;

namespace Autodesk.Revit.FCC.ContextualData;

// Converts the ownership transfer data into Revit elements.
// Integrate with the ICD interface.
internal class ContextualDataConverter: IContextualDataConverter
{

    private const string VIEW_3D_REP = "autodesk.aec.forma:representation-viewable-3d-1.0.0";
    private const string TERRAIN_SURFACE_REP = "autodesk.aec:component.terrainSurface-1.0.0";
    private const string OWNERSHIP_TRANSFER_FEATURE_TYPE = "OWNERSHIP_TRANSFER";
    private const string TERRAIN_REP = "terrainRepresentation";
    private const string BUILDING_REP = "buildingRepresentation";


    public SupportedOperations[] GetSupportedOperations()
    {
        var operations = new List<SupportedOperations>();

        operations.Add(new SupportedOperations()
        {
            FeatureType = OWNERSHIP_TRANSFER_FEATURE_TYPE,
            RepresentationName = TERRAIN_REP,
            RepresentationTypeid = VIEW_3D_REP
        });

        operations.Add(new SupportedOperations()
        {
            FeatureType = OWNERSHIP_TRANSFER_FEATURE_TYPE,
            RepresentationName = BUILDING_REP,
            RepresentationTypeid = VIEW_3D_REP
        });

        // This entry has no representation name, so it is described by its type id alone.
        operations.Add(new SupportedOperations()
        {
            FeatureType = OWNERSHIP_TRANSFER_FEATURE_TYPE,
            RepresentationTypeid = TERRAIN_SURFACE_REP,
        });

        return operations.ToArray();
    }

    public async Task<bool> Convert(string ownershipTransferData)
    {
        bool res = await ConvertImpl(ownershipTransferData);

        var data = new Dictionary<string, string>
        {
            { "Rvt.Attr.ConvertToElement", res.ToString() }
        };
        // The outcome is sent as the text of the bool under this event name on success and failure
        // alike, because ConvertImpl turns every exception into false.
        OrderData.OrderDataApp.AdpDataCollector.CollectADPData("Rvt.OrderData.ConvertToElement", data);

        return res;
    }

    private async Task<bool> ConvertImpl(string ownershipTransferData)
    {
        try
        {
            var data = JsonConvert.DeserializeObject<OwnershipTransferData>(ownershipTransferData);
            if (data == null) { return false; }

            // Representations is held as an untyped object, so it is written back to JSON text and
            // read again as a dictionary keyed by representation name.
            var representationsJson = data.Representations?.ToString();

            var representations = JsonConvert.DeserializeObject<Dictionary<string, object>>(representationsJson);
            if (representations == null) { return false; }

            var geoLocation = data.GeoLocation?.ToString();
            if (string.IsNullOrEmpty(geoLocation)) { return false; }

            var attribuations = data.Attributions?.ToString();
            if (string.IsNullOrEmpty(attribuations)) { return false; }

            DataLoader loader = null;
            // A terrain surface takes precedence: when both keys are present, only the terrain is
            // converted and the building entry is ignored.
            var ownershipTransferTerrain = representations.GetValueOrDefault(TERRAIN_SURFACE_REP)?.ToString();
            var  ownershipTransferViewableBuilding = representations.GetValueOrDefault(BUILDING_REP)?.ToString();
            if (!string.IsNullOrEmpty(ownershipTransferTerrain))
            {
                loader = new TerrainLoader(ownershipTransferTerrain, geoLocation, attribuations);
            }
            else if (!string.IsNullOrEmpty(ownershipTransferViewableBuilding))
            {
                loader = new GLBBuildingLoader(ownershipTransferViewableBuilding, geoLocation, attribuations);
            }
            else
            {
                Revit.ApplicationServices.Application.PostInHouseDbgWarn("Convert failed: No supported representation found.", "Jane Doe", "01/15/2026", 96, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\Utils\\ContextualDataConverter.cs");
                return false;
            }
               
            // The order matters: parsing fills the loader's state that CanConvert checks, and
            // downloading is attempted only when both succeed, so nothing is fetched for data that
            // cannot be converted.
            if (!loader.ParseRepresentationString())
            {
                return false;
            }

            if (!loader.CanConvert())
            {
                return false;
            }

            string dataUrl = await loader.DownloadData();
            // An empty or null result from the download is treated as failure, and no document
            // change is attempted.
            if (string.IsNullOrEmpty(dataUrl))
            {
                Revit.ApplicationServices.Application.PostInHouseDbgWarn("Failed to download data.", "Jane Doe", "01/28/2026", 112, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\Utils\\ContextualDataConverter.cs");
                return false;
            }

            // Loading modifies the Revit document, so it is run through the API-context accessor
            // on the active document, and that call's boolean becomes the result.
            return await OrderData.OrderDataApp.ApiContextAccessor.ExecuteInApiContext(
                uiApp => loader.Load(uiApp.ActiveUIDocument.Document));
        }
        catch (System.Exception ex)
        {
            // Any exception from deserializing, parsing, downloading or loading is logged with its
            // message and reported as false, so callers only ever see a bool.
            Revit.ApplicationServices.Application.PostInHouseDbgWarn("Convert failed: " + ex.Message, "Jane Doe", "09/24/2025", 124, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\Utils\\ContextualDataConverter.cs");
            return false;
        }
    }
}
