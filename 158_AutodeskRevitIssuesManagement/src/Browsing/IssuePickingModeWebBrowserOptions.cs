/*
 * Builds the address of the issue picking pane. The getter starts from the configured picking pane
 * URI and asks the shared browser options both for the query string and for the routine that
 * appends it. The constructor checks its inputs and keeps them. The address is therefore
 * recomputed on each read.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Configuration;
using Microsoft.Extensions.Options;
using static Autodesk.Revit.Issues.Management.Browsing.Queries;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// <inheritdoc  cref="IIssuePickingModeWebBrowserOptions" />
    /// </summary>
    public class IssuePickingModeWebBrowserOptions : IIssuePickingModeWebBrowserOptions
    {
        /// <summary>
        /// Configured settings taken from the IOptions wrapper once; they supply the base address
        /// of the picking pane.
        /// </summary>
        private readonly BrowserOptions _browserOptions;

        /// <summary>
        /// Shared options that provide the query string and combine it with the base address.
        /// </summary>
        private readonly ICommonWebBrowserOptions _commonbrowserOptions;

        /// <summary>
        /// Creates the picking mode options.
        /// </summary>
        /// <param name="browserOptions">The configured browser options.</param>
        /// <param name="commonbrowserOptions">The options shared by all browsers.</param>
        public IssuePickingModeWebBrowserOptions(IOptions<BrowserOptions> browserOptions, ICommonWebBrowserOptions commonbrowserOptions)
        {
            Check.IsNotNull(browserOptions, nameof(browserOptions));
            // The wrapper itself being non-null is not enough, because the constructor stores
            // Value and the getter reads members of it.
            Check.IsNotNull(browserOptions.Value, nameof(browserOptions.Value));
            Check.IsNotNull(commonbrowserOptions, nameof(commonbrowserOptions));

            _browserOptions = browserOptions.Value;
            _commonbrowserOptions = commonbrowserOptions;
        }

        /// <inheritdoc  cref="IIssuePickingModeWebBrowserOptions.IssuePickingModePaneUri" />
        public string IssuePickingModePaneUri => _commonbrowserOptions.CombineUriWithQueryString(_browserOptions.IssuePickingModePaneUri, _commonbrowserOptions.GetQueryString());

        
    }
}
