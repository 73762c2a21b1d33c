/*
 * Implements the contextual data converter service that OrderDataApp registers: it declares which
 * ownership transfer representations it handles and turns one JSON payload into Revit elements.
 * Convert runs the conversion and then reports the boolean outcome to the ADP data collector.
 * ConvertImpl parses the payload and picks a TerrainLoader or a GLBBuildingLoader. It then drives
 * the loader through parsing, capability check and download, and finally calls Load inside the
 * Revit API context. Every failure, including exceptions, ends as false rather than propagating.
 */
using Autodesk.OrderData;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.FCC.ContextualData;
using Autodesk.Revit.UI;
using Autodesk.Weave.Wpf.Enums;
using Newtonsoft.Json;
using OrderData.Properties;
using OrderData.UI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UserInterfaceUtility.Framework;

namespace OrderData.Utils
{
    // A helper class to convert ownership transfer data to Revit elements.
    class ContextualDataConverter : IContextualDataConverter
    {
        // new terrain view representation type.
        const string VIEW_3D_REP = "autodesk.aec.forma:representation-viewable-3d-1.0.0";
        // old viewer representation type.
        const string TERRAIN_SURFACE_REP = "autodesk.aec:component.terrainSurface-1.0.0";

        // ownership transfer feature type.
        const string OWNERSHIP_TRANSFER_FEATURE_TYPE = "OWNERSHIP_TRANSFER";

        // Representation key;
        const string TERRAIN_REP = "terrainRepresentation";
        const string BUILDING_REP = "buildingRepresentation";

        /// <summary>
        /// Declares three supported combinations: the named terrain and building representations of
        /// the 3D viewable type, and the legacy terrain surface type with no representation name.
        /// </summary>
        public SupportedOperations[] GetSupportedOperations()
        {
            var result = new List<SupportedOperations>();
            result.Add(new SupportedOperations() 
            { 
                FeatureType = OWNERSHIP_TRANSFER_FEATURE_TYPE, 
                RepresentationName = TERRAIN_REP, 
                RepresentationTypeid = VIEW_3D_REP
            });
            result.Add(new SupportedOperations()
            {
                FeatureType = OWNERSHIP_TRANSFER_FEATURE_TYPE,
                RepresentationName = BUILDING_REP,
                RepresentationTypeid = VIEW_3D_REP
            });
            result.Add(new SupportedOperations()
            {
                FeatureType = OWNERSHIP_TRANSFER_FEATURE_TYPE,
                RepresentationTypeid = TERRAIN_SURFACE_REP
            });
            return result.ToArray();
        }

        public async Task<bool> Convert(string ownershipTransferData)
        {
            var convertResult = await ConvertImpl(ownershipTransferData);

            Dictionary<string, String> dictionary = new Dictionary<string, string>()
                {{"Rvt.Attr.ConvertToElement",convertResult.ToString() }};

            // Every call is logged, whether it succeeded or failed, because ConvertImpl catches
            // exceptions and always returns a bool.
            OrderDataApp.AdpDataCollector.CollectADPData("Rvt.OrderData.ConvertToElement", dictionary);

            return convertResult;
        }

        private async Task<bool> ConvertImpl(string ownershipTransferData)
        {
            try
            {
                // OwnershipTransferData
                var otData = JsonConvert.DeserializeObject<OwnershipTransferData>(ownershipTransferData);
                if (otData == null)
                {
                    return false;
                }

                // Representation
                var representationStr = otData.Representations?.ToString();
                // Representations is deserialized as an untyped JSON token, so ToString yields its
                // JSON text, which is parsed again into a key-to-object map. If the field is
                // missing, the null string makes DeserializeObject throw and the catch returns
                // false.
                var representation = JsonConvert.DeserializeObject<Dictionary<string, object>>(representationStr);
                if (representation == null)
                {
                    return false;
                }

                // Geo location
                var geoLocationStr = otData.GeoLocation?.ToString();
                // Geolocation and attributions only have to be non-empty here; their JSON text is
                // passed to the loader unparsed.
                if (string.IsNullOrEmpty(geoLocationStr))
                {
                    return false;
                }

                // Attribution.
                var attributionStr = otData.Attributions?.ToString();
                if (string.IsNullOrEmpty(attributionStr))
                {
                    return false;
                }

                // Importer and Loader.
                DataLoader dataLoader = null;
                // The legacy surface key takes priority over the named terrain key; building data
                // is used only when no terrain representation is present.
                var surfaceRepStr = representation.GetValueOrDefault(TERRAIN_SURFACE_REP)?.ToString()
                    ?? representation.GetValueOrDefault(TERRAIN_REP)?.ToString();
                var glbRepStr = representation.GetValueOrDefault(BUILDING_REP)?.ToString();
                // For a payload holding both terrainRepresentation and buildingRepresentation,
                // surfaceRepStr is set and a TerrainLoader is built, while the building data is
                // ignored.
                if (!string.IsNullOrEmpty(surfaceRepStr))
                {
                    dataLoader = new TerrainLoader(surfaceRepStr, geoLocationStr, attributionStr);
                }
                else if (!string.IsNullOrEmpty(glbRepStr))
                {
                    dataLoader = new GLBBuildingLoader(glbRepStr, geoLocationStr, attributionStr);
                }
                else
                {
                    Application.PostInHouseDbgWarn("Convert failed: No supported representation found.");
                    return false;
                }

                // Steps follow DataLoader's sequence of parse, check, download, then Load, which
                // returns false unless DownloadData has already stored an existing local file.
                if (!dataLoader.ParseRepresentationString())
                {
                    return false;
                }

                if (!dataLoader.CanConvert())
                {
                    return false;
                }

                // The download is awaited outside the API context; only the document work below is
                // marshalled into it.
                var result = await dataLoader.DownloadData();
                var outputFilePath = result;
                if (string.IsNullOrEmpty(outputFilePath))
                {
                    Application.PostInHouseDbgWarn("Failed to download data.");
                    return false;
                }

                // Load reads the active document and shows dialogs, so it runs through the
                // ApiContextAccessor created at startup, and the awaited bool is the loader's
                // result.
                var convertResult = await OrderDataApp.ApiContextAccessor.ExecuteInApiContext<bool>(uiApp =>
                {
                    var doc = uiApp.ActiveUIDocument.Document;
                    return dataLoader.Load(doc);
                });

                return convertResult;
            }
            catch (Exception ex)
            {
                // Exceptions from deserialization, the HTTP download or the loader are reduced to
                // a debug warning and false.
                Application.PostInHouseDbgWarn($"Convert failed: {ex.Message}");
                return false;
            }
        }
    }

}
