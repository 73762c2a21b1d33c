using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;

using LogLevel = Autodesk.Revit.Issues.Management.Schema.LogLevel;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

public partial class WebBrowserControl
{
    /// <summary>
    /// Writes a browser console or log event to the add-in's log at the level the page gave it.
    /// </summary>
    private void LogConsole(string prefix, CoreWebView2DevToolsProtocolEventReceivedEventArgs e)
    {
        var json = e.ParameterObjectAsJson;
        var level = ParseLevel(json);
        var msLevel = level switch
        {
            LogLevel.Error => Microsoft.Extensions.Logging.LogLevel.Error,
            LogLevel.Warning => Microsoft.Extensions.Logging.LogLevel.Warning,
            LogLevel.Info => Microsoft.Extensions.Logging.LogLevel.Information,
            _ => Microsoft.Extensions.Logging.LogLevel.Debug
        };
        _logger.Log(msLevel, "{Prefix} {BrowserEvent}", prefix, json);
    }

    /// <summary>
    /// The level of a CDP event: entry.level for log entries, type for console calls, error for
    /// exceptions.
    /// </summary>
    internal static LogLevel ParseLevel(string json)
    {
        try
        {
            var obj = JObject.Parse(json);
            if (obj["exceptionDetails"] != null)
                return LogLevel.Error;
            var level = (string?)obj["entry"]?["level"] ?? (string?)obj["type"];
            return level switch
            {
                "error" => LogLevel.Error,
                "warning" or "warn" => LogLevel.Warning,
                "info" or "log" => LogLevel.Info,
                _ => LogLevel.Verbose
            };
        }
        catch (Newtonsoft.Json.JsonException)
        {
            return LogLevel.Verbose;
        }
    }
}
