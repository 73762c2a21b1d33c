/*
 * Tests ForgeOAuthClient against a loopback HTTP server that records each request and answers
 * through a responder function. Authenticate must post a client-credentials form with Basic auth
 * and a region header. An error body must become a ForgeOAuthClientException carrying the status
 * and a combined message. Keys served as a JWKS document, with Cache-Control, must validate a
 * token signed by the matching RSA key and reject one signed by another key.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeOAuth.Exceptions;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace ForgeClients.Tests
{
    public class ForgeOAuthClientTests
    {
        /// <summary>
        /// The base address points the client at the loopback server.
        /// </summary>
        static ForgeOAuthClient Client(LoopbackServer server) => new ForgeOAuthClient(new HttpClient { BaseAddress = new Uri(server.Url) });

        [Fact]
        public async Task AuthenticatePostsTheClientCredentialsFormWithBasicAuthAndReadsTheToken()
        {
            // The responder returns null here, and the test expects the token from that response
            // to be "token-1" with an expiry of 3599.
            using var server = new LoopbackServer(_ => null);

            var token = await Client(server).Authenticate("app", "secret", "data:read", "EMEA");

            var seen = server.Seen.Single();
            Assert.Equal("POST /authentication/v2/token", seen.Method + " " + seen.Path);
            // Basic auth is the base64 of "app:secret". The scope's ":" is form-encoded as %3A.
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("app:secret")), seen.Headers["Authorization"]);
            Assert.Equal("EMEA", seen.Headers["region"]);
            Assert.Equal("grant_type=client_credentials&scope=data%3Aread", seen.Body);
            Assert.Equal("token-1", token.AccessToken);
            Assert.Equal(3599, token.ExpiresIn);
        }

        [Fact]
        public async Task AnErrorBodyBecomesForgeOAuthClientException()
        {
            using var server = new LoopbackServer(_ => new Answer { Status = 401, Body = "{\"error\":\"invalid_credentials\",\"errorDescription\":\"bad secret\"}" });

            // The error and errorDescription fields are joined with ": " into the message, and the
            // 401 status maps to Unauthorized.
            var e = await Assert.ThrowsAsync<ForgeOAuthClientException>(() => Client(server).Refresh("app", "secret", "r1", "data:read"));

            Assert.Equal(HttpStatusCode.Unauthorized, e.StatusCode);
            Assert.Equal("invalid_credentials: bad secret", e.Message);
            Assert.Contains("grant_type=refresh_token", server.Seen.Single().Body);
        }

        [Fact]
        public async Task ATokenSignedWithAServedKeyValidatesOfflineAndAnotherKeyFails()
        {
            using var rsa = RSA.Create(2048);
            var p = rsa.ExportParameters(false);
            // The JWKS entry carries the public modulus and exponent, base64url-encoded, under kid
            // "k1", which matches the KeyId of the signing key.
            var keys = $"{{\"keys\":[{{\"kty\":\"RSA\",\"kid\":\"k1\",\"use\":\"sig\",\"n\":\"{Base64UrlEncoder.Encode(p.Modulus)}\",\"e\":\"{Base64UrlEncoder.Encode(p.Exponent)}\"}}]}}";
            // A max-age of 3600 seconds becomes a CacheExpiration of one hour.
            using var server = new LoopbackServer(_ => new Answer { Body = keys, Headers = { ["Cache-Control"] = "max-age=3600" } });
            var client = Client(server);

            var served = await client.Keys();
            var result = client.ValidateTokenOffline(served.Keys, Jwt(new RsaSecurityKey(rsa) { KeyId = "k1" }));

            Assert.Equal(TimeSpan.FromHours(1), served.CacheExpiration);
            Assert.Equal("app", result.ClientId);
            Assert.Equal("U1", result.AccessToken.UserId);
            // The two scope claims are reported as one space-separated string.
            Assert.Equal("data:read data:write", result.Scope);
            // The token expires an hour after it is made, so the remaining time falls just under
            // 3600 seconds.
            Assert.InRange(result.ExpiresIn, 3500, 3600);
            using var other = RSA.Create(2048);
            // This token carries the same kid but is signed by a different key, so signature
            // validation fails.
            Assert.ThrowsAny<SecurityTokenException>(() => client.ValidateTokenOffline(served.Keys, Jwt(new RsaSecurityKey(other) { KeyId = "k1" })));
        }

        static string Jwt(SecurityKey key)
        {
            var claims = new[] { new Claim("client_id", "app"), new Claim("userid", "U1"), new Claim("scope", "data:read"), new Claim("scope", "data:write") };
            // Setting not-before one minute in the past keeps the new token valid right away. It
            // is signed with RS256.
            var token = new JwtSecurityToken("issuer", "aud", claims, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddHours(1), new SigningCredentials(key, SecurityAlgorithms.RsaSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }
    }
}
