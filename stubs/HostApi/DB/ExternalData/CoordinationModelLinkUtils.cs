// Stand-in for the CAD host's data-model API: CoordinationModelLinkUtils, checks on cloud coordination-model links.
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB.ExternalData
{
    public static class CoordinationModelLinkUtils
    {
        /// <summary>Whether the id is a cloud document's item or version urn ("urn:adsk.wip…:dm.lineage:…", "…:fs.file:…").</summary>
        public static bool IsValidAutodeskDocsFileId(string fileId) =>
            fileId != null && Regex.IsMatch(fileId, @"^urn:adsk\.[a-z0-9]+:(dm\.lineage|fs\.file):[A-Za-z0-9_\-]+(\?version=\d+)?$");
    }
}
