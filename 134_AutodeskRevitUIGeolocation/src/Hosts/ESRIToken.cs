/*
 * Fetches a short-lived access token for the map service and tracks when it expires.
 * QueryTokenAsync exchanges the user's current OAuth2 sign-in for a token from the development,
 * staging or production token host, and stamps an expiration time from the response.
 * IsTokenExpired lets callers such as GeolocationHost decide when to fetch again.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI.Geolocation.Hosts
{
    internal class ESRIToken
    {
        private static readonly string _esriTokenEndpoint = "esri/v1/token";

        //'About to expire' Tokens will be excluded before expiry by this threshold
        private static readonly TimeSpan _expirationThreshold = new TimeSpan(0, 15, 0);

        /// <summary>
        /// Local time, computed on receipt as now plus the server's expiresIn seconds.
        /// </summary>
        internal DateTime TokenExpirationTime { get; set; }

        public string AccessToken { get; set; }

        private static string _developmentServiceHost = "auth.dev.tokenservice.example";
        private static string _productionServiceHost = "auth.tokenservice.example";
        private static string _stagingServiceHost = "auth.stg.tokenservice.example";
        
        public static async Task<ESRIToken> QueryTokenAsync()
        {
            var webService = AdWebServicesBase.GetInstance();
            if(!webService.IsLoggedIn() || webService.IsLoginExpired())
            {
                // No request is made without a current, unexpired login; null tells the caller
                // that no token is available.
                return null;
            }

            // Each call builds and disposes its own HttpClient.
            using (var client = new HttpClient())
            {
                try
                {
                    // Asks the server to close the connection after the response.
                    client.DefaultRequestHeaders.ConnectionClose = true;
                    // Development takes precedence over staging, and any other case uses
                    // production.
                    string serviceHost = webService.IsUsingDevelopmentServer()
                        ? _developmentServiceHost
                        : webService.IsUsingStagingServer()
                            ? _stagingServiceHost
                            : _productionServiceHost;

                    var uriBuilder = new UriBuilder()
                    {
                        Scheme = Uri.UriSchemeHttps,
                        Host = serviceHost,
                        Path = _esriTokenEndpoint
                    };

                    var requestMessage = new HttpRequestMessage(HttpMethod.Get, uriBuilder.ToString());
                    // The user's OAuth2 access token is sent as a Bearer credential, so the
                    // request fails without a valid sign-in.
                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", webService.GetOAuth2AccessToken());
                    var response = await client.SendAsync(requestMessage);
                    // A non-success status throws HttpRequestException, which the catch below
                    // turns into a logged warning and a null result.
                    response.EnsureSuccessStatusCode();

                    using (var streamData = await response.Content.ReadAsStreamAsync())
                    {
                        // System.Text.Json matches names case-sensitively by default, so the JSON
                        // must use accessToken and expiresIn exactly, with expiresIn in seconds.
                        var tokenData = JsonSerializer.Deserialize<ESRITokenSchema>(streamData);
                        return new ESRIToken()
                        {
                            AccessToken = tokenData!.accessToken,
                            TokenExpirationTime = DateTime.Now + new TimeSpan(0, 0, tokenData.expiresIn)
                        };
                    }
                }
                catch (HttpRequestException exception)
                {
                    var error = "Error retrieving ESRI Token " + exception.Message;
                    // The failure is only logged; control falls through to the null return below.
                    Application.PostInHouseDbgWarn(error);
                }
            }

            return null;
        }

        public bool IsTokenExpired()
        {
            // Example: a token with expiresIn 3600 counts as expired 45 minutes after it was
            // fetched, because at that point its expiry is within the 15-minute threshold.
            DateTime currentExpirationTime = DateTime.Now + _expirationThreshold;
            return TokenExpirationTime <= currentExpirationTime;
        }

        protected class ESRITokenSchema
        {
            public string accessToken { get; set; }
            public int expiresIn { get; set; }
        }
    }
}
