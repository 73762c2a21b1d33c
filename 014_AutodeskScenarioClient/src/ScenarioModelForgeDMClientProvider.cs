/*
 * Reads model and hub details through the scenario client and flattens them into two small result
 * types. Each public method builds a client for the given endpoint with desktop token delegates,
 * runs the request on the thread pool and blocks for it. It then copies a few fields from the
 * deserialized body into RCMScenarioModelInfo or HubInfo. Failures during the request come back as
 * RequestResult statuses with the exception message.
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

namespace Autodesk.ScenarioClient
{
    /// <summary>
    /// Project and model GUIDs taken from the first included entry of an item lookup.
    /// </summary>
    public class RCMScenarioModelInfo
    {
        public string ProjectGuid { get; set; }
        public string ModelGuid { get; set; }
    }


    /// <summary>
    /// Region and name of a hub; either is null when the reply lacks them.
    /// </summary>
    public class HubInfo
    {
        public string Region { get; set; }
        public string Name { get; set; }
    }


    public class ScenarioModelForgeDMClientProvider
    {
        /// <summary>
        /// The cancellation token is not used; the token is read synchronously.
        /// </summary>
        private static Task<string> GetToken(CancellationToken cancel)
        {
            return Task.FromResult(AdWebServicesBase.GetInstance().GetOAuth2AccessToken());
        }

        private static void RefreshToken()
        {
            AdWebServicesBase.GetInstance().RefreshOAuth2Token(true);
        }

        /// <summary>
        /// Builds a new container and client for each call, copying only the endpoint's host,
        /// absolute path and scheme.
        /// </summary>
        private static IScenarioClient MakeClient(string endpointUrl)
        {
            var services = new ServiceCollection();

            Uri scenarioEndpointUrl = new Uri(endpointUrl);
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
        /// 401, 403, 404 and 500 map to their own statuses, and every other code stays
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

        /// <summary>
        /// ScenarioClient.GetRCMModelInfo adds the "b." project prefix itself, so callers may pass
        /// the ID with or without it.
        /// </summary>
        public static RequestResult<RCMScenarioModelInfo> GetRCMModelInfo(string dataApiEndpoint, string projectId, string fileUrn)
        {
            using (var client = MakeClient(dataApiEndpoint))
            {
                var wait_task = Task.Run(async () =>
                {
                    try
                    {
                        var response = await client.GetRCMModelInfo(projectId, fileUrn);
                        var scenarioModelDMInfo = response.Body;

                        // Only Included[0] is read. A null or empty Included, or a null link
                        // anywhere in Attributes.Extension.Data, throws, and the general catch
                        // reports it as NetworkError.
                        var info = new RCMScenarioModelInfo()
                        {
                            ProjectGuid = scenarioModelDMInfo.Included[0].Attributes.Extension.Data.ProjectGuid,
                            ModelGuid = scenarioModelDMInfo.Included[0].Attributes.Extension.Data.ModelGuid
                        };

                        return new RequestResult<RCMScenarioModelInfo>() { Result = info };
                    }
                    catch (OAuthTokenInvalidException e)
                    {
                        return new RequestResult<RCMScenarioModelInfo>() { Status = RequestStatus.Unauthenticated, Message = e.Message };
                    }
                    catch (ScenarioRequestException e)
                    {
                        return new RequestResult<RCMScenarioModelInfo>() { Status = GetRequestErrorStatus(e), Message = e.Message };
                    }
                    catch (Exception e)
                    {
                        return new RequestResult<RCMScenarioModelInfo>() { Status = RequestStatus.NetworkError, Message = e.Message };
                    }
                });

                // The lambda catches every exception, so blocking here always yields a
                // RequestResult; the client is disposed after it is read.
                wait_task.Wait();
                return wait_task.Result;
            }
        }

        /// <summary>
        /// GetHubInfo on the client adds the "b." prefix to hubId when it is missing.
        /// </summary>
        public static RequestResult<HubInfo> GetHubInfo(string projectApiEndpoint, string hubId)
        {
            using (var client = MakeClient(projectApiEndpoint))
            {
                var wait_task = Task.Run(async () =>
                {
                    try
                    {
                        var response = await client.GetHubInfo(hubId);
                        var hubInfo = response.Body;

                        // Null-conditional access turns a missing data or attributes object into
                        // null fields. A null Body still throws, and that becomes NetworkError.
                        var info = new HubInfo()
                        {
                            Region = hubInfo.Data?.Attributes?.Region,
                            Name = hubInfo.Data?.Attributes?.Name
                        };

                        return new RequestResult<HubInfo>() { Result = info };
                    }
                    catch (OAuthTokenInvalidException e)
                    {
                        return new RequestResult<HubInfo>() { Status = RequestStatus.Unauthenticated, Message = e.Message };
                    }
                    catch (ScenarioRequestException e)
                    {
                        return new RequestResult<HubInfo>() { Status = GetRequestErrorStatus(e), Message = e.Message };
                    }
                    catch (Exception e)
                    {
                        return new RequestResult<HubInfo>() { Status = RequestStatus.NetworkError, Message = e.Message };
                    }
                });

                wait_task.Wait();
                return wait_task.Result;
            }
        }
    }
}
