/*
 * Key names for the dictionary ManagementClientEventBuilder builds per HTTP call; the Duration,
 * ResponseCode and ResponseHeaders keys appear only when that builder has a value for them.
 */
namespace Autodesk.Management.Client.Logging
{
    public static class HttpLoggingFields
    {
        public static readonly string StartTime = "start_time";
        public static readonly string Duration = "duration";
        public static readonly string Method = "http_method";
        public static readonly string RequestHeaders = "http_request_headers";
        public static readonly string ResponseCode = "http_response_code";
        public static readonly string ResponseHeaders = "http_response_headers";
        public static readonly string Url = "http_url";
    }
}
