/*
 * Supplies the address of the main issues pane. It combines the configured issues UI URI with a
 * query string built by the base class. Its SetupOptions override adds one extra parameter to that
 * query string: the initial pushpin visibility, read from application state.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Configuration;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Globalization;
using static Autodesk.Revit.Issues.Management.Browsing.Queries;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Settings such as Language or SDK Queries can be added to this class
    /// </summary>
    public class IssuesWebBrowserOptions : CommonWebBrowserOptions, IIssuesWebBrowserOptions
    {
        /// <summary>
        /// Read whenever the query string is built, so the address reflects the pushpin visibility
        /// at that moment.
        /// </summary>
        private readonly IApplicationState _applicationState;
        private readonly BrowserOptions _browserOptions;

        /// <summary>
        /// Settings such as Language or SDK Queries can be added to this class
        /// </summary>
        public IssuesWebBrowserOptions(IApplicationState applicationState, IOptions<BrowserOptions> browserOptions, Revit.Addin.Support.IRevitVersionProvider revitVersionProvider, Revit.Addin.Support.IAddinInformationProvider addinVersionProvider, IAddinDataEnvironmentProvider addinDataEnvironmentProvider)
            : base(revitVersionProvider, addinVersionProvider, addinDataEnvironmentProvider)
        {
            Check.IsNotNull(applicationState, nameof(applicationState));

            Check.IsNotNull(browserOptions, nameof(browserOptions));
            Check.IsNotNull(browserOptions.Value, nameof(browserOptions.Value));

            _applicationState = applicationState;


            _browserOptions = browserOptions.Value;

        }

        /// <inheritdoc  cref="IIssuesWebBrowserOptions.IssuesUri" />
        public string IssuesUri
        {
            get
            {
                // With no configured URI the getter returns an empty string instead of combining
                // anything.
                if (_browserOptions.IssuesUiUri != null)
                {
                    return CombineUriWithQueryString(_browserOptions.IssuesUiUri, GetQueryString());
                }
                return string.Empty;
            }
        }

        /// <inheritdoc  cref="ICommonWebBrowserOptions.SetupOptions(IDictionary{string, string})" />
        protected override void SetupOptions(IDictionary<string, string> queryStringCollection)
        {
            Check.IsNotNull(queryStringCollection, nameof(queryStringCollection));

            // The base fills in the shared parameters first; this override only appends one more.
            base.SetupOptions(queryStringCollection);

            // Inverted, because state stores hidden while the parameter means visible.
            var visible = !_applicationState.PushPinsHidden;

            // Example: PushPinsHidden false gives visible true, which formats as "True" and is
            // lowered to "true"; ToLowerInvariant is needed because bool formatting capitalises.
            queryStringCollection.Add(KnownQueryStringParameters.TogglePushpinsInitialState, visible.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
        }
    }
}
