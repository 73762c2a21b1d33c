namespace Autodesk.C4R.Model.Client.Logging
{
  /// <summary>
  /// Constants for http logging fields
  /// </summary>
  public static class HttpLoggingFields
  {
    /// <summary>
    /// Holds the UTC time when the event is built, which is after the request finished, not when it
    /// started.
    /// </summary>
    public static readonly string StartTime = "start_time";

    /// <summary>
    /// Duration of an HTTP operation in milliseconds.
    /// </summary>
    public static readonly string Duration = "duration";

    /// <summary>
    /// HTTP method name
    /// </summary>
    public static readonly string Method = "http_method";

    /// <summary>
    /// HTTP request headers
    /// </summary>
    public static readonly string RequestHeaders = "http_request_headers";

    /// <summary>
    /// Numeric HTTP response status code
    /// </summary>
    public static readonly string ResponseCode = "http_response_code";

    /// <summary>
    /// HTTP response headers
    /// </summary>
    public static readonly string ResponseHeaders = "http_response_headers";

    /// <summary>
    /// Full HTTP request URI
    /// </summary>
    public static readonly string Url = "http_url";
  }
}
