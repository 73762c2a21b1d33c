using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.MUI;
namespace Autodesk.Revit.WebUI.Oui;

/// <summary>
/// Utility for constructing OUI microApp host URLs for any environment
/// </summary>
public class OuiUriBuilder : MicroAppEndpointUriBuilder
{
    private OuiLogLevel LogLevel { get; }
    private string MicroAppId { get; }
    public OuiPlatform Platform { get; set; } = OuiPlatform.Windows;

    /// <summary>
    /// Create a new instance of the Rev+ Host Utilities Asset URI builder for the appropriate
    /// settings setting.
    /// </summary>
    /// <param name="appId">The id of the app settings entry to use</param>
    /// <param name="serviceConfiguration">
    /// The name of the appsettings endpoint to use as per the OUI specifications.
    /// If not specified, it will be built from the appId.
    /// </param>
    public OuiUriBuilder(string appId, string serviceConfiguration = null)
        : base(serviceConfiguration ?? appId)
    {
        MicroAppId = appId;
        // ServiceEndpointName is set by the base constructor, so it is available here.
        LogLevel = GetLogLevel(ServiceEndpointName);
    }

    /// <summary>
    /// Retrieves the logging level from the 'LogLevel' key defined in the appsettings.json file.
    /// </summary>
    /// <param name="settingsName">The name of the section where the logging level is defined in the appsettings.json file.</param>
    /// <returns>The log level parsed from the configuration, or None if it is unavailable.</returns>
    protected OuiLogLevel GetLogLevel(string settingsName)
    {
        if (!string.IsNullOrEmpty(settingsName))
        {
            string logLevel = OuiSettingsHelper.GetOuiSetting(settingsName, "LogLevel", string.Empty);
            // Parsing ignores case, so "debug" and "Debug" both work; an empty or unknown value
            // falls back to None.
            if (Enum.TryParse(logLevel, true, out OuiLogLevel level))
                return level;
        }

        return OuiLogLevel.None;
    }

    /// <summary>
    /// Build a URI from the endpoint configuration for the active region and a host environment.
    /// </summary>
    /// <param name="application">Autodesk Revit Application Services context</param>
    /// <returns>base uri built from app settings</returns>
    public string GetUri(Application application)
    {
        // Environment and region are read at each call, so a fresh URI reflects the current
        // settings.
        OuiHostEnv hostEnv = ServiceUtils.GetActiveEnvironment();
        string regionName = ServiceUtils.GetActiveRegion();
        string baseUri = GetBaseUri(hostEnv, regionName);

        return BuildUri(baseUri, application, hostEnv);
    }

    /// <summary>
    /// Get the query string parameters for OUI Hosts
    /// </summary>
    /// <param name="application">Autodesk Revit Application Services context</param>
    /// <param name="hostEnv">Parsed Host Environment</param>
    /// <returns>base query parameters for OUI query</returns>
    protected override string GetQueryParams(Application application, OuiHostEnv hostEnv)
    {
        // An unset or local environment is reported to the page as "dev", because only dev, stg
        // and prd are named there.
        var envName = hostEnv switch
        {
            OuiHostEnv.None or OuiHostEnv.LocalHost => OuiHostEnv.Dev.ToString().ToLower(),
            _ => hostEnv.ToString().ToLower(),
        };

        var paramList = new string[]
        {
            "oui_hostId=" + (application.Product == ProductType.LT ? "revit_lt" : "revit"),
            "oui_hostVersion=" + application.VersionBuild,
            "oui_env=" + envName,
            "oui_microAppId=" + Uri.EscapeDataString(MicroAppId),
            "oui_platform=" + Platform.ToString().ToLower(),
            "oui_logLevel=" + LogLevel.ToString().ToLower(),
            GetAppQueryParams(application),
        };
        // Blank entries are dropped, so an empty GetAppQueryParams adds no trailing ampersand.
        // Example: "oui_env=dev&...&oui_logLevel=none".
        var resultString = string.Join('&', paramList.Where(s => !string.IsNullOrWhiteSpace(s)));

        return resultString;
    }

    /// <summary>
    /// Override in derived class to supply additional query string params specific to the microapp.
    /// Do NOT append a "?" prefix; it will be added by the framework.
    /// Do NOT attempt to URI escape individual parameters or values. If the string isn't an
    /// already properly escaped, ready-to-use query string, you're doing it wrong. Instead, use
    /// or leverage methods like Uri.EscapeDataString() to properly escape the values separately,
    /// and then assemble the final param list string to return from this method.
    /// </summary>
    /// <param name="application">The Revit Application (application services)</param>
    /// <returns>Query string param list, exclusive of any leading or trailing ampersand characters</returns>
    protected virtual string GetAppQueryParams(Application application)
    {
        return string.Empty;
    }
}
