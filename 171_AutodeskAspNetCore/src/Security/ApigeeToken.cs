/*
 * Deserialized form of the gateway token header, exposed as a ClaimsPrincipal so it can be stored
 * as HttpContext.User.
 */
using System.Security.Claims;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.AspNetCore.Security
{
    public class ApigeeToken : ClaimsPrincipal
    {
        private JObject _token;

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        public ApigeeAccessToken AccessToken { get; private set; }

        [JsonProperty("access_token")]
        public JObject RawToken
        {
            get { return this._token; }
            // Assigning the raw access_token object also rebuilds AccessToken, so deserialization
            // fills both.
            set
            {
                this._token = value;
                AccessToken = new ApigeeAccessToken(value);
            }
        }

        /// <summary>
        /// Returns the wrapped access token instead of any base identities, so
        /// User.Identity.IsAuthenticated follows its auth type.
        /// </summary>
        public override System.Security.Principal.IIdentity Identity
        {
            get { return AccessToken; }
        }
    }
}
