/*
 * Runs the rest of the pipeline, then converts failures into typed exceptions. Transport timeouts
 * and HttpRequestException become ServerCommunicationException, while successful and 304 responses
 * return normally. For a failed ModelRestResponse, the pair of status code and service error code
 * selects an exception type from ErrorMap, and that exception is created with a message holding
 * the pair and the service's message; pairs that are not in the map give a plain Exception. Other
 * failed responses become CentralModelMissingException for a not-found GetModelResponse, or an
 * HttpResponseException otherwise.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client.DataContracts;
using DataStorageClient.Exceptions;
using ModelHttpException = Autodesk.Http.HttpResponseException;
using RestClientPipelineDelegatingHandler = Autodesk.Http.Pipeline.RestClientPipelineDelegatingHandler;
using IRestClientContext = Autodesk.Http.IRestClientContext;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Example HTTP response error handler
    /// </summary>
    public class DetailedErrorHandler : RestClientPipelineDelegatingHandler
    {
        /// <summary>
        /// Each key pairs an HTTP status with the service's error code, and a null code matches
        /// only responses that carry no code. There is no fallback from a coded pair to its
        /// status's null entry, so (BadRequest, "Other") is not found even though (BadRequest,
        /// null) is mapped.
        /// </summary>
        private static readonly IDictionary<(HttpStatusCode statusCode, string errorCode), Type> ErrorMap =
            new Dictionary<(HttpStatusCode, string), Type>()
            {
                [(HttpStatusCode.BadRequest, null)] = typeof(CentralModelException),
                [(HttpStatusCode.BadRequest, "EditingPermissionInvalid")] = typeof(CentralModelException),
                [(HttpStatusCode.BadRequest, "EditingPermissionForbidden")] = typeof(CentralModelException),
                [(HttpStatusCode.Unauthorized, null)] = typeof(ServerUnauthenticatedUserException),
                [(HttpStatusCode.Forbidden, null)] = typeof(ServerUnauthorizedResourceException),
                [(HttpStatusCode.Forbidden, "ModelDataAccessTokenExpired")] = typeof(CentralModelDataAccessTokenExpiredException),
                [(HttpStatusCode.Forbidden, "ModelDataAccessTokenInvalid")] = typeof(CentralModelDataAccessTokenInvalidException),
                [(HttpStatusCode.NotFound, "ModelMissing")] = typeof(CentralModelMissingException),
                [(HttpStatusCode.NotFound, "EditingPermissionNotFound")] = typeof(EditingPermissionNotFoundException),
                [(HttpStatusCode.Conflict, "ModelAlreadyExists")] = typeof(CentralModelAlreadyExistsException),
                [(HttpStatusCode.Conflict, "ModelHasNewVersion")] = typeof(CentralModelHasNewVersionException),
                [(HttpStatusCode.Conflict, "ModelIncompatibleRollback")] = typeof(CentralModelIncompatibleRollbackException),
                [(HttpStatusCode.Conflict, "ModelIncompatibleRelinquish")] = typeof(CentralModelIncompatibleRelinquishException),
                [(HttpStatusCode.Conflict, "ModelIncompatibleSTCWithoutSave")] = typeof(CentralModelIncompatibleSTCWithoutSaveException),
                [(HttpStatusCode.Conflict, "ModelAccessContention")] = typeof(CentralModelAccessContentionException),
                [(HttpStatusCode.Conflict, "ModelVersionArchived")] = typeof(CentralModelVersionArchivedException),
                [(HttpStatusCode.Conflict, "ModelNameBreaksConvention")] = typeof(ModelNameBreaksConventionException),
                [(HttpStatusCode.RequestEntityTooLarge, "CheckoutElementsRequestTooLarge")] = typeof(CheckoutElementsRequestTooLargeException),
                [(HttpStatusCode.TooManyRequests, null)] = typeof(ServiceException),
                [(HttpStatusCode.InternalServerError, null)] = typeof(ServiceException),
            };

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

            var response = context.ResponseContext.Response;

            if (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.NotModified)
                return;

            Exception exception;

            // Only ModelRestResponse exposes the service's Code and Message, so only that response
            // type goes through the map.
            if (response is ModelRestResponse modelRestResponse)
            {
                (HttpStatusCode StatusCode, string Code) key = (modelRestResponse.StatusCode, modelRestResponse.Code);
                if (ErrorMap.TryGetValue(key, out var exceptionT))
                    exception = Activator.CreateInstance(exceptionT, $"{key}: {modelRestResponse.Message}") as Exception;
                else
                    exception = new Exception($"Undefined error codes {key}");
            }
            else if (response.StatusCode == HttpStatusCode.NotFound)
            {
                // A not-found GetModelResponse maps to CentralModelMissingException, the same type
                // used for the coded ModelMissing case.
                if (response is GetModelResponse)
                    exception = new CentralModelMissingException();
                else
                    exception = new ModelHttpException(HttpStatusCode.Forbidden, "Unknown response " + response.GetType().Name);
            }
            else
                exception = new ModelHttpException(response.StatusCode, "Unknown response " + response.GetType().Name);

            // Every path that reaches this point has a failed response, so for a failure the
            // method never completes normally.
            throw exception;
        }
    }
}
