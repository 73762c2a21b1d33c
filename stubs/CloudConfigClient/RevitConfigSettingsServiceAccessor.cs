// Stand-in for the cloud configuration client library: RevitConfigSettingsServiceAccessor, which downloads config.json over HTTP.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Autodesk.Revit.Config.Client
{
    internal class RevitConfigSettingsServiceAccessor : IRevitConfigSettingsAccessor
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Uri m_uri;

        public RevitConfigSettingsServiceAccessor(Uri uri) => m_uri = uri ?? throw new ArgumentNullException(nameof(uri));

        public string Source => m_uri.AbsoluteUri;

        public async Task<string> ReadAsync()
        {
            using HttpResponseMessage response = await s_client.GetAsync(m_uri).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
    }
}
