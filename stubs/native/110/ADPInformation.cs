// Stand-in for the CAD host's data-model API: ADPInformation, the analytics session's URL parameters; no analytics session runs here. Compiled into part 110 only, as HostApi can't hold it without clashing with the analytics SDK's class of the same name.
namespace Autodesk.Revit.DB
{
    internal static class ADPInformation
    {
        /// <summary>The analytics session's query parameters for a web page: none, as no session is open.</summary>
        public static string URLQueryParams() => string.Empty;
    }
}
