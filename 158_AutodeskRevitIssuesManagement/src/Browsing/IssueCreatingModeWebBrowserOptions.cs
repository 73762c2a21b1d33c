/*
 * Supplies the issue creating mode pane address by joining the configured IssueCreatingModePaneUri
 * with the shared query string. The constructor fails fast when the options wrapper, its Value or
 * the common options are null.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Configuration;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Specifies options for issue creating mode web browser.
    /// </summary>
    public class IssueCreatingModeWebBrowserOptions : IIssueCreatingModeWebBrowserOptions
    {
        private readonly BrowserOptions _browserOptions;
        private readonly ICommonWebBrowserOptions _commonbrowserOptions;

        public IssueCreatingModeWebBrowserOptions(IOptions<BrowserOptions> browserOptions, ICommonWebBrowserOptions commonbrowserOptions)
        {
            Check.IsNotNull(browserOptions, nameof(browserOptions));
            Check.IsNotNull(browserOptions.Value, nameof(browserOptions.Value));
            Check.IsNotNull(commonbrowserOptions, nameof(commonbrowserOptions));
            _browserOptions = browserOptions.Value;
            _commonbrowserOptions = commonbrowserOptions;
        }

        /// <summary>
        /// Rebuilt on each read. The query lands before any fragment, so "pane#/create" with "?a=1"
        /// gives "pane?a=1#/create".
        /// </summary>
        public string IssueCreatingModePaneUri => _commonbrowserOptions.CombineUriWithQueryString(_browserOptions.IssueCreatingModePaneUri, _commonbrowserOptions.GetQueryString());
    }
}
