/*
 * Turns one HTTP call's context into a flat dictionary of log fields: method, URL, start time,
 * optional duration and, when a response exists, its status code. Headers pass two filters before
 * they are logged: only names starting with the x-ads prefix are kept, then a fixed set of
 * sensitive names is dropped. The remaining headers are rendered as {name=value,...}.
 */
namespace Autodesk.C4R.Versioning.Client.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using Http;
    using Autodesk.Logging;

    public class VersioningClientEventBuilder : IEventBuilder
    {
        /// <summary>
        /// Only headers whose names begin with this prefix reach the log; the match is
        /// case-sensitive, so a header named X-ADS-Id is dropped.
        /// </summary>
        private static readonly string _headerPrefix = "x-ads";

        public Dictionary<string, object> BuildEvent(IRestClientContext clientContext)
        {
            // Passing -1 fails the duration > 0 check, so this overload never records a duration.
            return BuildEvent(clientContext, -1);
        }

        public Dictionary<string, object> BuildEvent(IRestClientContext clientContext, long durationInMilliseconds)
        {
            Extensions.Check.IsNotNull(clientContext, nameof(clientContext));

            // RequestContext and its HttpRequest are dereferenced without a check; only the
            // response side may be null.
            HttpRequestMessage request = clientContext.RequestContext.HttpRequest;
            HttpResponseMessage response = clientContext.ResponseContext?.HttpResponse;
            // StartTime is the UTC time the event is built, not when the request was sent;
            // RequestHeaders is always present, as an empty string when no header passes the
            // filters.
            var result = new Dictionary<string, object>
                         {
                             {HttpLoggingFields.StartTime, DateTime.UtcNow},
                             {HttpLoggingFields.Method, request.Method?.Method}, 
                             {HttpLoggingFields.Url, request.RequestUri}, 
                             {HttpLoggingFields.RequestHeaders, ToHeadersString(HeadersToMap(request.Headers), _headerPrefix)}
                         };
            
            // A duration of zero is omitted just like the -1 default.
            if (durationInMilliseconds > 0)
            {
                result.Add(HttpLoggingFields.Duration, durationInMilliseconds);
            }

            if (response != null)
            {
                result.Add(HttpLoggingFields.ResponseCode, clientContext.ResponseContext?.HttpResponse?.StatusCode);
                string headers = ToHeadersString(HeadersToMap(response.Headers), _headerPrefix);
                // Response headers are added only when some header passes the filters, unlike
                // request headers.
                if (!string.IsNullOrWhiteSpace(headers))
                {
                    result.Add(HttpLoggingFields.ResponseHeaders, headers);
                }
            }

            return result;
        }

        private static IDictionary<string, string> HeadersToMap(HttpHeaders headers)
        {
            // Multiple values of one header are joined with semicolons, so values a and b become
            // "a;b"; null headers give null, which later renders as an empty string.
            return headers?.ToDictionary(h => h.Key, h => string.Join(";", h.Value));
        }

        private static string ToHeadersString(IDictionary<string, string> headers, string headerPrefix)
        {
            IEnumerable<string> headerStrings = headers?
                .Select(header =>
                {
                    // Returning null marks an entry as dropped; the Where below removes it.
                    if (headerPrefix != null && !header.Key.StartsWith(headerPrefix))
                    {
                        return null;
                    }
                    string redactedHeaderValue = RedactedHeaderValue(header.Key, header.Value);
                    if (redactedHeaderValue == null)
                    {
                        return null;
                    }
                    return $"{header.Key}={redactedHeaderValue}";
                })
                .Where(s => s != null);
            return BuildHeaderString(headerStrings);
        }

        private static string BuildHeaderString(IEnumerable<string> list)
        {
            if (list == null || !list.Any())
            {
                return string.Empty;
            }

            // Doubled braces produce literal braces, so entries x-ads-a=1 and x-ads-b=2 give
            // {x-ads-a=1,x-ads-b=2}.
            return $"{{{string.Join(",", list)}}}";
        }

        private static string RedactedHeaderValue(string name, string value)
        {
            // Listed names are matched ignoring case and removed entirely rather than masked.
            if (name.Equals("x-ads-gateway-secret", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-ads-developer-email", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-forwarded-for", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("Authorization", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("x-ads-id-token", StringComparison.OrdinalIgnoreCase)
            )
            {
                return null;
            }

            return value;
        }
    }
}
