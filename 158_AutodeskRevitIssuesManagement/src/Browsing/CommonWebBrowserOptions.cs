/*
 * Builds the query string handed to the hosted web pages and splices it into a page address.
 * GetQueryString starts with the environment entry, lets SetupOptions add language, application
 * name, Revit year and plugin version, then joins all pairs. CombineUriWithQueryString places the
 * result ahead of any "#" fragment. Subclasses can override SetupOptions to change the parameter
 * set.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Configuration;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Specifies the options for the issues browser.
    /// </summary>
    public class CommonWebBrowserOptions : ICommonWebBrowserOptions
    {
        private readonly IAddinInformationProvider _addinVersionProvider;
        private readonly IAddinDataEnvironmentProvider _addinDataEnvironmentProvider;
        private readonly IRevitVersionProvider _revitVersionProvider;

        public CommonWebBrowserOptions(IRevitVersionProvider revitVersionProvider, IAddinInformationProvider addinVersionProvider, IAddinDataEnvironmentProvider addinDataEnvironmentProvider)
        {
            Check.IsNotNull(revitVersionProvider, nameof(revitVersionProvider));
            Check.IsNotNull(addinVersionProvider, nameof(addinVersionProvider));
            Check.IsNotNull(addinDataEnvironmentProvider, nameof(addinDataEnvironmentProvider));
            _revitVersionProvider = revitVersionProvider;
            _addinVersionProvider = addinVersionProvider;
            _addinDataEnvironmentProvider = addinDataEnvironmentProvider;
        }

        private string ApplicationName => "Revit";
        private string AssemblyVersion => _revitVersionProvider.RevitYear;

        public string GetQueryString()
        {
            var environment = _addinDataEnvironmentProvider.Current;
            // The environment name is lowercased. Because this is a Dictionary, a later Add with
            // the same key throws ArgumentException.
            var queryStringCollection = new Dictionary<string, string>
            {
                { KnownQueryStringParameters.Env, environment.ToString().ToLowerInvariant() },
            };

            SetupOptions(queryStringCollection);

            // The first pair gets "?" and each later pair gets "&", so pairs A=1 and B=2 become
            // "?A=1&B=2".
            var count = 0;
            var arguments = new StringBuilder();
            foreach (var kvp in queryStringCollection)
            {
                arguments.Append(count == 0 ? "?" : "&");
                arguments.Append(kvp.Key);
                arguments.Append("=");
                arguments.Append(kvp.Value);
                ++count;
            }
            return arguments.ToString();
        }

        public string CombineUriWithQueryString(string uri, string queryString)
        {
            // An empty uri yields just the query string, or an empty string when that is null too,
            // and an empty query string leaves the uri unchanged.
            if (string.IsNullOrEmpty(uri))
            {
                return queryString ?? string.Empty;
            }

            if (string.IsNullOrEmpty(queryString))
            {
                return uri;
            }

            // Only the first "#" counts: "page#/list" with "?a=1" becomes "page?a=1#/list",
            // keeping the fragment last.
            var hashlocation = uri.IndexOf('#');

            if (hashlocation >= 0)
            {
                var originalUri = uri.Substring(0, hashlocation);
                var trail = uri.Substring(hashlocation);
                return originalUri + queryString + trail;
            }

            return uri + queryString;
        }

        /// <summary>
        /// Entries are added with Add, so calling this twice on the same dictionary throws on the
        /// duplicate keys.
        /// </summary>
        protected virtual void SetupOptions(IDictionary<string, string> queryStringCollection)
        {
            Check.IsNotNull(queryStringCollection, nameof(queryStringCollection));
            // The language value is the current UI culture's name, for example "en-US", read on
            // each call.
            var ci = CultureInfo.CurrentUICulture;
            string langValue = ci.Name;
            var pluginVersion = _addinVersionProvider.FileVersion;
            queryStringCollection.Add(KnownQueryStringParameters.Language, langValue);
            queryStringCollection.Add(KnownQueryStringParameters.ApplicationName, ApplicationName);
            queryStringCollection.Add(KnownQueryStringParameters.ApplicationVersion, AssemblyVersion);
            queryStringCollection.Add(KnownQueryStringParameters.PluginVersion, pluginVersion);
        }
    }
}
