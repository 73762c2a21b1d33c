// Stand-in for the desktop analytics SDK: ADPInformation, the analytics session; no analytics session runs here.
namespace Autodesk.ADPDesktopSDK
{
    public static class ADPInformation
    {
        /// <summary>The analytics session id: empty, as no session is open.</summary>
        public static string SessionId() => string.Empty;
    }
}
