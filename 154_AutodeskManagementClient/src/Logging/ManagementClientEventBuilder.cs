/*
 * Turns one HTTP exchange from a REST client context into a flat dictionary of log fields keyed by
 * HttpLoggingFields. Headers go through three steps: HeadersToMap flattens them to name/value
 * strings, ToHeadersString keeps names starting with x-ads and drops redacted ones, and
 * BuildHeaderString wraps the survivors in braces. Response fields are added only when a response
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Logging;

namespace Autodesk.Management.Client.Logging
{
    public class ManagementClientEventBuilder : IEventBuilder
    {
        private static readonly string _headerPrefix = "x-ads";

        #region IEventBuilder
        public Dictionary<string, object> BuildEvent(IRestClientContext clientContext)
        {
            // Passing -1 leaves the Duration field out, since only positive durations are
            // recorded.
            return BuildEvent(clientContext, -1);
        }

        public Dictionary<string, object> BuildEvent(IRestClientContext clientContext, long durationInMilliseconds)
        {
            Check.IsNotNull(clientContext, nameof(clientContext));

            var httpRequest = clientContext.RequestContext.HttpRequest;
            var httpResponse = clientContext.ResponseContext?.HttpResponse;

            // StartTime is the moment the event is built, not when the request was sent; request
            // headers are always present, as an empty string when none match.
            var eventInfo = new Dictionary<string, object>
            {
                {HttpLoggingFields.StartTime, DateTime.UtcNow},
                {HttpLoggingFields.Method, httpRequest?.Method?.Method},
                {HttpLoggingFields.Url, httpRequest?.RequestUri},
                {HttpLoggingFields.RequestHeaders, ToHeadersString(HeadersToMap(httpRequest?.Headers), _headerPrefix) }
            };

            // A measured time of 0 ms is also left out.
            if (durationInMilliseconds > 0)
            {
                eventInfo.Add(HttpLoggingFields.Duration, durationInMilliseconds);
            }

            if (httpResponse != null)
            {
                eventInfo.Add(HttpLoggingFields.ResponseCode, clientContext.ResponseContext?.HttpResponse?.StatusCode);
                var headersString = ToHeadersString(HeadersToMap(httpResponse.Headers), _headerPrefix);

                // Unlike request headers, an empty response header string omits the field
                // entirely.
                if (!string.IsNullOrWhiteSpace(headersString))
                {
                    eventInfo.Add(HttpLoggingFields.ResponseHeaders, headersString);
                }
            }

            return eventInfo;
        }
        #endregion

        #region Helpers
        private static IDictionary<string, string> HeadersToMap(HttpHeaders headers)
        {
            // A header with several values becomes one string joined by semicolons, e.g. values a
            // and b give "a;b"; null headers give null.
            return headers?.ToDictionary(h => h.Key, h => string.Join(";", h.Value));
        }

        private static string ToHeadersString(IDictionary<string, string> headers, string headerPrefix)
        {
            var list = headers?.Select(header =>
            {
                // StartsWith here is case-sensitive, so a header named X-Ads-Foo is skipped while
                // x-ads-foo is kept; a null prefix keeps every name.
                if (headerPrefix != null && !header.Key.StartsWith(headerPrefix))
                {
                    return null;
                }

                var h = RedactedHeaderValue(header.Key, header.Value);
                if (h == null)
                {
                    return null;
                }

                return $"{header.Key}={h}";
            }).Where(s => s != null);

            return BuildHeaderString(list);
        }

        private static string BuildHeaderString(IEnumerable<string> list)
        {
            // Example: x-ads-a=1 and x-ads-b=2 give "{x-ads-a=1,x-ads-b=2}"; with nothing left the
            // result is an empty string.
            if (list == null || !list.Any())
            {
                return string.Empty;
            }
            return "{" + string.Join(",", list) + "}";
        }

        private static string RedactedHeaderValue(string name, string value)
        {
            // Matching names are dropped entirely rather than masked, comparing without case.
            // Authorization and x-forwarded-for lack the x-ads prefix, so they reach this check
            // only when the prefix is null.
            if (name.Equals("x-ads-gateway-secret", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-ads-developer-email", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-forwarded-for", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("Authorization", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-ads-id-token", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return value;
        }
        #endregion
    }
}
