/*
 * Shared helpers for importing contextual data. They provide a meter-to-internal scale factor,
 * sort polygon points against an outline, build the local path for and download ordered data, and
 * range-check a model's bounding box. DownloadData sends the OAuth2 access token from
 * AdWebServicesBase as a Bearer header and writes the response to the path from GetOutputPath.
 * CheckBoundingBox lets the user decide, through a warning dialog, whether a model beyond the
 * coordinate limit is still imported.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Weave.Wpf.Enums;
using Newtonsoft.Json;
using OrderData.Properties;
using OrderData.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace OrderData.Utils
{
    // Utils for contextual data.
    public static class CommonUtils
    {
        // contextual data unit (meters) conversion to revit.
        public static double MetersToRevit()
        {
            // Returns one meter in Revit internal length units (feet), about 3.28084, which
            // callers use as the scale from meter-based data to the model.
            ForgeTypeId meterID = new ForgeTypeId("autodesk.unit.unit:meters-1.0.0");
            return UnitUtils.ConvertToInternalUnits(1, meterID);
        }

        /// <summary>
        /// Tests each vertex with zero tolerance and returns Inside when every vertex is contained,
        /// Outside when none is, and Partial otherwise. With three vertices of which two are
        /// inside, both flags end false and the result is Partial. An empty list leaves both flags
        /// true and also yields Partial.
        /// </summary>
        public static ContainStatus IsContains(Outline outline, List<XYZ> polygon)
        {
            bool allInside = true;
            bool allOutside = true;
            foreach (XYZ p in polygon)
            {
                if (outline.Contains(p, 0))
                {
                    allOutside = false;
                }
                else
                {
                    allInside = false;
                }
            }

            if (allInside && !allOutside)
            {
                return ContainStatus.Inside;
            }
            else if (!allInside && allOutside)
            {
                return ContainStatus.Outside;
            }

            return ContainStatus.Partial;
        }

        public static string GetOutputPath(string fileName)
        {
            string path = Path.GetTempPath();
            bool isDebugMode = Application.IsDebugModeSet("PreserveOrderedContexualData");
            // Under the PreserveOrderedContexualData debug flag, files go to c:\temp, which is
            // created if absent; DataLoader.Load checks the same flag to skip deleting them.
            if (isDebugMode)
            {
                path = @"c:\temp";
                if (!Path.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }

            return path + "\\" + fileName;
        }
        /// <summary>
        /// A non-success status throws from EnsureSuccessStatusCode, so callers get an exception
        /// rather than an empty path. The whole body is buffered in memory, and File.WriteAllBytes
        /// overwrites any existing file of the same name.
        /// </summary>
        public static async Task<string> DownloadData(string downloadUrl, string fileName)
        {
            string outputFilePath = string.Empty;

            using (HttpClient httpClient = new HttpClient())
            {
                HttpMethod httpMethod = HttpMethod.Get;
                var httpRequestMessage = new HttpRequestMessage(httpMethod, downloadUrl);
                string ztoken = AdWebServicesBase.GetInstance().GetOAuth2AccessToken();

                httpRequestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", ztoken);

                using (HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage))
                {
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsByteArrayAsync();
                    outputFilePath = GetOutputPath(fileName);
                    File.WriteAllBytes(outputFilePath, content);
                    return outputFilePath;
                }
            }
        }
        public const double HUGE_DOUBLE = 1E+30;
        public const double VERTEX_EPSILON = 0.0005233832795;

        /// <summary>
        /// Returns true without prompting when every extent and every corner coordinate is within
        /// ZOOM, which is twice IMPORT_TOO_FAR_AWAY (about 105601.67). Otherwise it shows a warning
        /// and returns the dialog's answer, treating null as false. For example, an outline from
        /// (0,0,0) to (120000,10,10) exceeds the limit on width and on X, so the user is asked.
        /// </summary>
        public static bool CheckBoundingBox(Outline outline)
        {
            double width = Math.Abs(outline.MaximumPoint.X - outline.MinimumPoint.X);
            double height = Math.Abs(outline.MaximumPoint.Y - outline.MinimumPoint.Y);
            double depth = Math.Abs(outline.MaximumPoint.Z - outline.MinimumPoint.Z);
            double ZOOM = 2.0 * IMPORT_TOO_FAR_AWAY;
            bool zoomOutState = false;

            if (width > ZOOM || height > ZOOM || depth > ZOOM)
            {
                zoomOutState = true;
            }

            if ( Math.Abs(outline.MinimumPoint.X) > ZOOM || Math.Abs(outline.MinimumPoint.Y) > ZOOM || Math.Abs(outline.MinimumPoint.Z) > ZOOM || 
                Math.Abs(outline.MaximumPoint.X) > ZOOM || Math.Abs(outline.MaximumPoint.Y) > ZOOM || Math.Abs(outline.MaximumPoint.Z) > ZOOM)
            {
                zoomOutState = true;
            }

            if (!zoomOutState)
            {
                return true;
            }

            // model max range: +/- 105601.66666666
            AMessageDialog aMessageDialog = new AMessageDialog(Resources.ConversionWarningTitle, WeaveIconName.IconWarning, Resources.ContextualDataModelTooFarAway, false, false);
            return aMessageDialog.ShowDialog() ?? false;
        }
        private const double IMPORT_TOO_FAR_AWAY = 52800.83333333;

        // Set the contextual data provider environment to staging
        public static string TEMP_STAGING_HUB_ID = "<STAGING_HUB_ID>";
        public static string TEMP_STAGING_PROJECT_ID = "<STAGING_PROJECT_ID>";
        public static string TEMP_STAGING_FOLDER_ID = "<STAGING_FOLDER_ID>";
        public static string TEMP_STAGING_SPACE_ID = "<STAGING_SPACE_ID>";

        public static string TEMP_PRODUCTION_HUB_ID = "<PRODUCTION_HUB_ID>";
        public static string TEMP_PRODUCTION_PROJECT_ID = "<PRODUCTION_PROJECT_ID>";
        public static string TEMP_PRODUCTION_FOLDER_ID = "<PRODUCTION_FOLDER_ID>";
        public static string TEMP_PRODUCTION_SPACE_ID = "<PRODUCTION_SPACE_ID>";
    }
}
