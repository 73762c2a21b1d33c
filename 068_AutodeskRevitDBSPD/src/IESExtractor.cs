/*
 * Locates a light's IES profile through its appearance asset. It takes a file named by the asset,
 * looked up first as given and then under the system texture folder, or else the profile text
 * stored in the asset, saved to a temporary .ies file. Both lookups return an empty string when
 * nothing is found.
 */
using System.IO;
using Autodesk.Revit.DB.Visual;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// Finds the photometric (IES) file of a light: the file it names, or its cached data written
    /// to a temporary file.
    /// </summary>
    internal static class IESExtractor
    {
        public static string extractSysIesFile(Asset lightAsset)
        {
            var fileName = ExporterUtility.FindAssetByName(lightAsset, "lightProfileFileName") as AssetPropertyString;
            if (fileName == null || string.IsNullOrEmpty(fileName.Value))
                return string.Empty;
            if (File.Exists(fileName.Value))
                return fileName.Value;
            string inLibrary = Path.Combine(SystemTextureManager.getSystemTexturePath(), fileName.Value);
            return File.Exists(inLibrary) ? inLibrary : string.Empty;
        }

        public static string extractCachedIesFile(Asset lightAsset)
        {
            var data = ExporterUtility.FindAssetByName(lightAsset, "lightProfileCacheData") as AssetPropertyString;
            if (data == null || string.IsNullOrEmpty(data.Value))
                return string.Empty;
            // Characters that are invalid in file names become underscores, and an existing temp
            // file of that name is overwritten.
            string path = Path.Combine(Path.GetTempPath(), string.Join("_", lightAsset.Name.Split(Path.GetInvalidFileNameChars())) + ".ies");
            File.WriteAllText(path, data.Value);
            return path;
        }
    }
}
