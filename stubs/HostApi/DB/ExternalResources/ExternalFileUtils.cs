// Stand-in for the CAD host's data-model API: ExternalFileUtils, the temporary folder a file's translation goes to.
using System.IO;

namespace Autodesk.Revit.DB
{
    public static class ExternalFileUtils
    {
        public static string GetFileBasedTempFolder(string filePath) =>
            Path.Combine(Path.GetTempPath(), "ExternalResources", Path.GetFileNameWithoutExtension(filePath ?? "") ?? "");
    }
}
