/*
 * Supplies the associated-models page address by appending the shared query string from
 * ICommonWebBrowserOptions to the configured AssociatedModelsUri. The constructor fails fast when
 * the options wrapper, its Value or the common options are null.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Configuration;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public class AssociatedModelsWebBrowserOptions : IAssociatedModelsWebBrowserOptions
    {
        private readonly BrowserOptions _browserOptions;
        private readonly ICommonWebBrowserOptions _commonbrowserOptions;

        public AssociatedModelsWebBrowserOptions(IOptions<BrowserOptions> browserOptions, ICommonWebBrowserOptions commonbrowserOptions)
        {
            Check.IsNotNull(browserOptions, nameof(browserOptions));
            Check.IsNotNull(browserOptions.Value, nameof(browserOptions.Value));
            Check.IsNotNull(commonbrowserOptions, nameof(commonbrowserOptions));
            _browserOptions = browserOptions.Value;
            _commonbrowserOptions = commonbrowserOptions;
        }

        /// <summary>
        /// GetQueryString runs on every read, so the language and environment reflect their values
        /// at the time of that read.
        /// </summary>
        public string AssociatedModelsUri => _commonbrowserOptions.CombineUriWithQueryString(_browserOptions.AssociatedModelsUri, _commonbrowserOptions.GetQueryString());
    }
}
