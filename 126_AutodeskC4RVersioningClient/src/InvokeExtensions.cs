/*
 * The two overloads differ only in the response they expect: the generic one reads a typed JSON
 * body, the other an empty response. Both log first and then send through WithVersioningHeaders.
 * As a result, the headers and the failure handling are set in one place for both.
 */
namespace Autodesk.C4R.Versioning.Client
{
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using Autodesk.C4R.Versioning.Client.Logging;
    using Autodesk.C4R.Versioning.Client.Requests;
    using Autodesk.Http.Fluent;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Sends a versioning request: logs it under its log id, adds the request's impersonation and
    /// request id headers and the API version (0 sends none), and turns an error body into a
    /// FluentRestException through the VersioningExceptionMarshaller.
    /// </summary>
    public static class InvokeExtensions
    {
        public static Task<JsonResponse<T>> GetVersioningClientResponse<T>(this FluentRequest fluentRequest, BaseRequest request,
            double version, CancellationToken ct, ILogger logger, LogId logId, string message, params object[] args)
        {
            // Logging comes before sending, so a request that throws still leaves its debug line.
            logger.LogDebug(logId, message, args);
            return fluentRequest.WithVersioningHeaders(request, version).GetResponseAsync<T>(ct);
        }

        public static Task<EmptyResponse> GetVersioningClientResponse(this FluentRequest fluentRequest, BaseRequest request,
            double version, CancellationToken ct, ILogger logger, LogId logId, string message, params object[] args)
        {
            logger.LogDebug(logId, message, args);
            return fluentRequest.WithVersioningHeaders(request, version).GetResponseAsync(ct);
        }

        private static FluentRequest WithVersioningHeaders(this FluentRequest fluentRequest, BaseRequest request, double version)
        {
            // The version is formatted with one decimal in invariant culture, so 2
            // (VersionAsyncPublish) sends "2.0" and never "2,0". Each request header goes out only
            // when its value is neither null nor empty. The marshaller is attached last, after the
            // headers.
            return fluentRequest
                .MaybeWithHeader(version > 0, Constants.XAdsApiVersion, version.ToString("0.0", CultureInfo.InvariantCulture))
                .MaybeWithHeader(!string.IsNullOrEmpty(request.ImpersonatedClientId), Constants.XAdsImpersonatedClientId, request.ImpersonatedClientId)
                .MaybeWithHeader(!string.IsNullOrEmpty(request.ImpersonatedUserId), Constants.XAdsImpersonatedUserId, request.ImpersonatedUserId)
                .MaybeWithHeader(!string.IsNullOrEmpty(request.RequestId), Constants.XAdsRequestId, request.RequestId)
                .WithExceptionOnFailure(new VersioningExceptionMarshaller());
        }
    }
}
