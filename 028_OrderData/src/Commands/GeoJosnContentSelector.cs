/*
 * Classifies a GeoJSON file by looking only at the properties of its first feature. A property key
 * containing "BUILDING" yields Building. Otherwise a NATURAL key whose value is TREE yields Tree,
 * and anything else yields Road. The constructor does all the work, and GetContentType returns the
 * stored result.
 */
using System;
using System.IO;
using System.Linq;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;

namespace OrderData.Commands
{
    internal class GeoJosnContentSelector
    {
        public enum ContentType
        {
            Building,
            Tree,
            Road,
            Unknown
        }

        private ContentType m_type;

        public GeoJosnContentSelector(string geoJsonFilePath)
        {
            // Unknown survives only if the constructor returns early because the collection has no
            // features or its first feature is null.
            m_type = ContentType.Unknown;
            string json = File.ReadAllText(geoJsonFilePath);
            var geoJsonModel =
                JsonConvert.DeserializeObject<FeatureCollection>(json);
            if (geoJsonModel.Features.Count == 0)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("No feature in the json file", "Jane Doe", "06/18/2025", 51, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\Commands\\LoadOrderDataCommand.cs");
                return;
            }
            var feature = geoJsonModel.Features[0];
            if (feature == null)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("No feature found in the json file", "Jane Doe", "06/18/2025", 57, "F:\\Ship_1_0\\2027_px64\\RevitAdditions\\Source\\Addins\\MassSite\\OrderData\\Commands\\LoadOrderDataCommand.cs");
                return;
            }
                
            // find a property whose key contains "BUILDING"
            var buildingHeight = feature.Properties.FirstOrDefault(prop => prop.Key.ToUpper().Contains("BUILDING"));
            // FirstOrDefault on the dictionary returns a default pair with a null key when nothing
            // matches, so the null check separates a match from no match; for example, a key
            // "building:levels" gives Building.
            if (buildingHeight.Key != null && buildingHeight.Key.ToUpper().Contains("BUILDING"))
            {
                m_type = ContentType.Building;
                return;
            }
            else
            {
                // Check for Tree first
                foreach (var prop in feature.Properties)
                {
                    // Key and value are compared after upper-casing, so natural=tree matches, but
                    // an exact match is required, so a value such as "trees" does not.
                    if (prop.Key != null && prop.Key.ToUpper() == "NATURAL" && 
                        prop.Value != null && prop.Value.ToString().ToUpper() == "TREE")
                    {
                        m_type = ContentType.Tree;
                        return;
                    }
                }
                
                // If not a tree, consider it a road
                m_type = ContentType.Road;
            }
        }

        public ContentType GetContentType()
        {
            return m_type;
        }
    }
}
