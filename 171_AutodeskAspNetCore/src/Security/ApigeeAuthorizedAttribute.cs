/*
 * Authorization filter that first requires a gateway secret header equal to the configured
 * gateway_secret. It then parses the token header, stores the token as the request user, and
 * checks its auth type against AcceptedTypes. Each failure throws a RestApiException subtype,
 * which the exception middleware turns into a 403 response.
 */
using System;
using System.Linq;
using Autodesk.AspNetCore.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace Autodesk.AspNetCore.Security
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method,
        AllowMultiple = false, Inherited = true)]
    public class ApigeeAuthorizedAttribute : Attribute, IAuthorizationFilter
    {
        public ApigeeAuthorizedAttribute(AuthType acceptedTypes)
        {
            AcceptedTypes = acceptedTypes;
        }

        public AuthType AcceptedTypes { get; }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var httpContext = context.HttpContext;
            // GetRequiredService throws when no IConfigurationRoot is registered.
            var config = httpContext.RequestServices.GetRequiredService<IConfigurationRoot>();
            var gatewaySecret = config["gateway_secret"] ?? string.Empty;

            var request = httpContext.Request;
            var headerGatewayCode = string.Empty;
            if (request.Headers.TryGetValue("x-ads-gateway-secret", out var headerSecretValue))
            {
                // A repeated header is rejected outright rather than picking one of its values.
                if(headerSecretValue.Count != 1)
                    throw new GatewayNotAuthenticatedException("The call did not come from an authorized gateway.");

                headerGatewayCode = headerSecretValue[0];
            }

            // An empty configured secret fails every request, so a missing setting can never be
            // matched by an absent header.
            if (string.IsNullOrEmpty(gatewaySecret) || gatewaySecret != headerGatewayCode)
                throw new GatewayNotAuthenticatedException("The call did not come from an authorized gateway.");


            var providedAuthType = AuthType.NoToken;
            if (request.Headers.TryGetValue("x-ads-token-data", out var headerApigeeToken))
            {
                if (headerApigeeToken.Count != 1)
                    throw new UserNotAuthenticatedException("The user was not authenticated by apigee.");

                ApigeeToken token = null;
                try
                {
                    token = JsonConvert.DeserializeObject<ApigeeToken>(headerApigeeToken[0]);
                }
                catch (JsonException)
                {
                    throw new UserNotAuthenticatedException("The user was not authenticated by apigee.");
                }

                // A JSON null body deserializes to a null token, which leaves the user unchanged
                // and the type at NoToken.
                if (token != null)
                {
                    context.HttpContext.User = token;

                    if (token.AccessToken != null)
                        providedAuthType = token.AccessToken.Type;
                }
            }

            // Example: a request without the token header keeps NoToken and passes only if
            // AcceptedTypes includes the NoToken flag.
            if (!AcceptedTypes.HasFlag(providedAuthType))
                throw new UserNotAuthenticatedException("The user was not authenticated by apigee.");
        }
    }
}
