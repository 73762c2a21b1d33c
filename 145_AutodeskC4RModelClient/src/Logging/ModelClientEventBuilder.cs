/*
 * Turns a REST call's context into a flat dictionary of log fields: start time, method, URL and
 * filtered request headers, plus the duration, status code and response headers when they are
 * known. Headers are flattened to name/value strings. A header is kept only if its name starts
 * with the prefix and is not on the redaction list. The kept headers are written as
 * {name=value,...}.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Logging;

namespace Autodesk.C4R.Model.Client.Logging
{
  public class ModelClientEventBuilder : IEventBuilder
  {
    private static readonly string _headerPrefix = "x-ads";

    public Dictionary<string, object> BuildEvent(IRestClientContext clientContext)
    {
      // -1 means no duration, because Duration is added only when the value is above zero.
      return BuildEvent(clientContext, -1);
    }

    public Dictionary<string, object> BuildEvent(IRestClientContext clientContext, long durationInMilliseconds)
    {
      Check.IsNotNull(clientContext, nameof(clientContext));
      var req = clientContext.RequestContext.HttpRequest;
      var rsp = clientContext.ResponseContext?.HttpResponse;

      // StartTime is the moment the event is built, not the moment the request was sent.
      var dict =
        new Dictionary<string, object>()
        {
          { HttpLoggingFields.StartTime, DateTime.UtcNow },
        };
      dict.Add(HttpLoggingFields.Method, req?.Method?.Method);
      dict.Add(HttpLoggingFields.Url, req?.RequestUri);
      dict.Add(HttpLoggingFields.RequestHeaders, ToHeadersString(HeadersToMap(req?.Headers), _headerPrefix));

      if (durationInMilliseconds > 0)
      {
        dict.Add(HttpLoggingFields.Duration, durationInMilliseconds);
      }

      if (rsp != null)
      {
        dict.Add(HttpLoggingFields.ResponseCode, clientContext.ResponseContext?.HttpResponse?.StatusCode);
        var rspHeaders = ToHeadersString(HeadersToMap(rsp.Headers), _headerPrefix);

        // Response headers are logged only when at least one survives filtering, while request
        // headers are always added, even as an empty string.
        if (!string.IsNullOrWhiteSpace(rspHeaders))
        {
          dict.Add(HttpLoggingFields.ResponseHeaders, rspHeaders);
        }
      }

      return dict;
    }

    private static IDictionary<string, string> HeadersToMap(HttpHeaders headers)
    {
      if (headers == null) return null;

      // Several values of one header are joined with ';', so two Accept values a and b become
      // "a;b".
      return headers.ToDictionary(h => h.Key, h => string.Join(";", h.Value));
    }

    private static string ToHeadersString(IDictionary<string, string> headers, string headerPrefix)
    {
      var headerList = headers?.Select(header =>
      {
        if (headerPrefix != null && !header.Key.StartsWith(headerPrefix))
        {
          return null;
        }

        var value = RedactedHeaderValue(header.Key, header.Value);
        if (value == null)
        {
          return null;
        }

        return header.Key + "=" + value;
      }
      ).Where(s => s != null);

      return BuildHeaderString(headerList);
    }

    private static string BuildHeaderString(IEnumerable<string> list)
    {
      if (list == null || !list.Any())
      {
        return string.Empty;
      }

      // Example: headers x-ads-request-id: 7 and Accept: json produce {x-ads-request-id=7},
      // because Accept lacks the prefix.
      return "{" + string.Join(",", list) + "}";
    }

    private static string RedactedHeaderValue(string name, string value)
    {
      // Names are matched case-insensitively, and a matching header is left out of the output
      // entirely instead of being masked.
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
  }
}
