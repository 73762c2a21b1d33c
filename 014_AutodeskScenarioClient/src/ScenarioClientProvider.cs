/*
 * Gives desktop code synchronous, static entry points for scenario lookups. Each call builds a
 * fresh service collection for the given endpoint, with tokens read from and refreshed through
 * AdWebServicesBase. It then resolves an IScenarioClient, runs the async request on the thread
 * pool and blocks until it ends. Exceptions raised while the request runs are turned into
 * RequestResult statuses carrying the exception message, so callers check Status instead of
 * catching.
 */
using Autodesk.Http.Pipeline;
using Autodesk.Http;
using Autodesk.Http.OAuth;
using Autodesk.Revit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Autodesk.ScenarioClient;
using Autodesk.Http.Fluent;

namespace Autodesk.ScenarioClient
{
    public class ScenarioClientProvider
    {
        /// <summary>
        /// The cancellation token is not used: the token is fetched synchronously and wrapped in a
        /// completed task.
        /// </summary>
        private static Task<string> GetToken(CancellationToken cancel)
        {
            return Task.FromResult(AdWebServicesBase.GetInstance().GetOAuth2AccessToken());
        }

        /// <summary>
        /// Handed to the desktop signer as its invalidate action. It passes true to
        /// RefreshOAuth2Token.
        /// </summary>
        private static void RefreshToken()
        {
            AdWebServicesBase.GetInstance().RefreshOAuth2Token(true);
        }

        private static IScenarioClient MakeScenarioClient(string endpointUrl)
        {
            // Each call creates a new container, and so a new client and pipeline. The provider
            // built below is not disposed here; the caller's using disposes only the client.
            var services = new ServiceCollection();

            Uri scenarioEndpointUrl = new Uri(endpointUrl);
            services.Configure<ScenarioThreeLeggedOptions>(opt =>
            {
                // Only the host, absolute path and scheme of the endpoint are copied. An endpoint
                // whose path is /api/v1 gives Path "/api/v1", and any port or query in the string
                // is not carried over.
                opt.RestClientOptions.Host = new UriFragment()
                {
                    Host = scenarioEndpointUrl.Host,
                    Path = scenarioEndpointUrl.AbsolutePath,
                    Scheme = scenarioEndpointUrl.Scheme
                };

                opt.DesktopTokenProvider = GetToken;
                opt.DesktopTokenInvalidate = RefreshToken;
            });

            services.AddScenarioClientThreeLegged();
            
            var provider = services.BuildServiceProvider();
            return provider.GetService<IScenarioClient>();
        }

        /// <summary>
        /// Uses the same options and token delegates as MakeScenarioClient; only the endpoint
        /// string differs. A null formaDevEndPoint makes new Uri throw before any request is made,
        /// and this happens outside the request's try block.
        /// </summary>
        private static IScenarioClient MakeDevScenarioClient(string formaEndPoint)
        {
            var services = new ServiceCollection();

            Uri scenarioEndpointUrl = new Uri(formaEndPoint);
            services.Configure<ScenarioThreeLeggedOptions>(opt =>
            {
                opt.RestClientOptions.Host = new UriFragment()
                {
                    Host = scenarioEndpointUrl.Host,
                    Path = scenarioEndpointUrl.AbsolutePath,
                    Scheme = scenarioEndpointUrl.Scheme
                };

                opt.DesktopTokenProvider = GetToken;
                opt.DesktopTokenInvalidate = RefreshToken;
            });

            services.AddScenarioClientThreeLegged();

            var provider = services.BuildServiceProvider();
            return provider.GetService<IScenarioClient>();
        }

        /// <summary>
        /// Maps the reply status to a RequestStatus: 401 gives Unauthenticated, 403 AccessDenied,
        /// 404 NotFound and 500 ServerError. Any other code, such as 429 or 503, stays
        /// NetworkError.
        /// </summary>
        private static RequestStatus GetRequestErrorStatus(ScenarioRequestException e)
        {
            var status = RequestStatus.NetworkError;

            if (e.Response.StatusCode == HttpStatusCode.Unauthorized)
            {
                status = RequestStatus.Unauthenticated;
            }
            else if (e.Response.StatusCode == HttpStatusCode.Forbidden)
            {
                status = RequestStatus.AccessDenied;
            }
            else if (e.Response.StatusCode == HttpStatusCode.NotFound)
            {
                status = RequestStatus.NotFound;
            }
            else if (e.Response.StatusCode == HttpStatusCode.InternalServerError)
            {
                status = RequestStatus.ServerError;
            }

            return status;
        }

        public static RequestResult<ScenarioSchema> GetScenario(string scenarioApiEndpoint, string region, string projectId, string scenarioFileUrn)
        {
            using (var client = MakeScenarioClient(scenarioApiEndpoint))
            {
                // Running the async call through Task.Run keeps its continuations off the caller's
                // synchronization context. Without it, blocking with Wait on a single-threaded
                // context such as a UI thread could deadlock.
                var wait_task = Task.Run(async () =>
                {
                    try
                    {
                        var response = await client.GetScenario(region, projectId, scenarioFileUrn);

                        // On success, Status keeps its default enum value and Message stays empty.
                        // Body can still be null when GetScenario returned a status-only response.
                        return new RequestResult<ScenarioSchema>() { Result = response.Body };
                    }
                    catch (OAuthTokenInvalidException e)
                    {
                        return new RequestResult<ScenarioSchema>() { Status = RequestStatus.Unauthenticated, Message = e.Message };
                    }
                    catch (ScenarioRequestException e)
                    {
                        return new RequestResult<ScenarioSchema>() { Status = GetRequestErrorStatus(e), Message = e.Message };
                    }
                    catch (Exception e)
                    {
                        // Anything not matched above lands here as NetworkError. This includes a
                        // null client resolved from the container.
                        return new RequestResult<ScenarioSchema>() { Status = RequestStatus.NetworkError, Message = e.Message };
                    }
                });

                // The lambda catches every exception, so Wait does not throw for request failures.
                // The using then disposes the client after the result is read.
                wait_task.Wait();
                return wait_task.Result;
            }
        }

        /// <summary>
        /// useFormalAPI selects both the client and the call. True uses scenarioApiEndpoint with
        /// the POST sourceReferences request; false uses formaDevEndPoint with the older GET
        /// scenarios request.
        /// </summary>
        public static RequestResult<RCMScenariosSchema> GetScenariosOfRCM(string scenarioApiEndpoint, string region, string projectId, string rcmFileUrn, bool useFormalAPI = true, string formaDevEndPoint = null)
        {
            using (var client = useFormalAPI ? MakeScenarioClient(scenarioApiEndpoint) : MakeDevScenarioClient(formaDevEndPoint))
            {
                var wait_task = Task.Run(async () =>
                {
                    try
                    {
                        JsonResponse<RCMScenariosSchema> response;

                        if (useFormalAPI)
                        {
                            response = await client.GetScenariosOfRCM(region, projectId, rcmFileUrn);
                        }
                        else
                        {
                            response = await client.GetScenariosOfRCMOld(region, projectId, rcmFileUrn);
                        }

                        // Only Body is copied. A null-body or parse-failure reply from
                        // GetScenariosOfRCM therefore arrives as a null Result with Status at its
                        // default.
                        return new RequestResult<RCMScenariosSchema>() { Result = response.Body };
                    }
                    catch (OAuthTokenInvalidException e)
                    {
                        return new RequestResult<RCMScenariosSchema>() { Status = RequestStatus.Unauthenticated, Message = e.Message };
                    }
                    catch (ScenarioRequestException e)
                    {
                        return new RequestResult<RCMScenariosSchema>() { Status = GetRequestErrorStatus(e), Message = e.Message };
                    }
                    catch (Exception e)
                    {
                        return new RequestResult<RCMScenariosSchema>() { Status = RequestStatus.NetworkError, Message = e.Message };
                    }
                });

                wait_task.Wait();
                return wait_task.Result;
            }
        }
    }
}
