/*
 * Wraps the rest of the pipeline and turns failures into exceptions. Transport timeouts and
 * HttpRequestException become ServerCommunicationException, with the original kept as the inner
 * exception. Any response that is neither a success status nor 304 Not Modified ends in an
 * HttpResponseException (aliased ModelHttpException) that carries only the status code.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DataStorageClient.Exceptions;
using ModelHttpException = Autodesk.Http.HttpResponseException;
using RestResponse = Autodesk.Http.RestResponse;
using RestClientPipelineDelegatingHandler = Autodesk.Http.Pipeline.RestClientPipelineDelegatingHandler;
using IRestClientContext = Autodesk.Http.IRestClientContext;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Example HTTP response error handler
    /// </summary>
    public class AutodeskHttpDetailedErrorHandler : RestClientPipelineDelegatingHandler
    {
        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            try
            {
                await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
            }
            catch (System.TimeoutException to)
            {
                throw new ServerCommunicationException("Timeout communicating with model permissions service", to);
            }
            catch (HttpRequestException hre)
            {
                throw new ServerCommunicationException("HttpRequestException communicating with model permissions service", hre);
            }

            // The response is read only after the inner send has finished without throwing, so the
            // context holds it by this point. A 304 counts as success here, so it returns without
            // an exception.
            RestResponse response = context.ResponseContext.Response;

            if (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.NotModified)
                return;

            if (!response.IsSuccessStatusCode)
                throw new ModelHttpException(response.StatusCode);


        }
    }
}
