/*
 * Fixed strings that identify the exporting software for IFC owner and header data, plus a map
 * name and a GUID text.
 */
using Autodesk.AdvanceSteel.Utils;

namespace IFCPlugin
{
    public static class ConstantsIFC
    {
        public static readonly string softwareName = "Advance Steel";
        /// <summary>
        /// The major version is read once, when the class is first initialised, and is reused by
        /// both version strings.
        /// </summary>
        public static readonly string softwareVersion = VersionInformation.GetMajorVersion();
        public static readonly string softwareCompany = "Autodesk";
        public static readonly string authorCompany = "";
        public static readonly string originatingSystem = $"Advance Steel {VersionInformation.GetMajorVersion()}";
        public static readonly string authorization = "";
        public static readonly string mapObj2GuidName = "AS2IFC_ID_MAP";
        public static readonly string hardCodedForAutotestGUID = "0000000000000000000000";
    }
}
