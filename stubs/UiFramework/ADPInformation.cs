// Stand-in for the CAD host's UI framework services: ADPInformation, the analytics session; no analytics session runs here.
namespace UIFrameworkServices;

public static class ADPInformation
{
    /// <summary>The analytics session id: empty, as no session is open.</summary>
    public static string SessionId() => string.Empty;

    /// <summary>The analytics session's parameters for a web page's address: none, as no session is open.</summary>
    public static string URLQueryParams() => string.Empty;
}
