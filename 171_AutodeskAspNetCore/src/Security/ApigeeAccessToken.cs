/*
 * Wraps the access_token JSON object from the gateway header as an IIdentity. Each field is read
 * on demand from the JObject by key, and a missing key yields null.
 */
using System.Security.Principal;
using Newtonsoft.Json.Linq;

namespace Autodesk.AspNetCore.Security
{
    public class ApigeeAccessToken : IIdentity
    {
        private readonly JObject _token;

        public ApigeeAccessToken(JObject token)
        {
            _token = token;
        }

        public AuthType Type
        {
            get
            {
                // The user id is checked first, so a token with both userid and client_id counts
                // as ThreeLegged; a client id alone gives TwoLegged.
                if (!string.IsNullOrEmpty(UserId))
                    return AuthType.ThreeLegged;

                if (!string.IsNullOrEmpty(ClientId))
                    return AuthType.TwoLegged;

                return AuthType.NoToken;
            }
        }

        public string ClientId => _token.Value<string>("client_id");

        public string UserId => _token.Value<string>("userid");

        public string UserName => _token.Value<string>("username");

        public string EMail => _token.Value<string>("email");

        public string LastName => _token.Value<string>("lastname");

        public string FirstName => _token.Value<string>("firstname");

        public string Entitlements => _token.Value<string>("entitlements");

        public string AuthenticationType => "Apigee";

        public bool IsAuthenticated => Type != AuthType.NoToken;

        /// <summary>
        /// Prefers the client id even when a user id is also present.
        /// </summary>
        public string Name => ClientId ?? UserId ?? "";
    }
}
