#nullable enable
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Configuration;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Browsing;


/// <summary>
/// Configures the WebBrowser control
/// </summary>
public class ViewSettingsWebBrowserOptions : IViewSettingsWebBrowserOptions
{
    /// <summary>
    /// Only the options value read at construction is used, so later changes to the options are not
    /// seen here.
    /// </summary>
    private readonly BrowserOptions _browserOptions;
    private readonly ICommonWebBrowserOptions _commonbrowserOptions;

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewSettingsWebBrowserOptions"/> class.
    /// </summary>
    /// <param name="browserOptions">The browser options.</param>
    /// <param name="commonbrowserOptions">Provide a set of options shared among all the WebBrowsers.</param>
    public ViewSettingsWebBrowserOptions(IOptions<BrowserOptions> browserOptions, ICommonWebBrowserOptions commonbrowserOptions)
    {
        Check.IsNotNull(browserOptions, nameof(browserOptions));
        // Checks the bound options value as well as the wrapper, since an options wrapper can be
        // present with no value.
        Check.IsNotNull(browserOptions.Value, nameof(browserOptions.Value));
        Check.IsNotNull(commonbrowserOptions, nameof(commonbrowserOptions));

        _browserOptions = browserOptions.Value;
        _commonbrowserOptions = commonbrowserOptions;
    }

    /// <inheritdoc/>
    public string ViewSettingsUri => _commonbrowserOptions.CombineUriWithQueryString(_browserOptions.ViewSettingsUri, _commonbrowserOptions.GetQueryString());

}
