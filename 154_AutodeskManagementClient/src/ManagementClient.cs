/*
 * Typed facade over an IReflectedRestClient for the projects, upgrade jobs, users and models
 * endpoints. Nearly every method forwards its request unchanged to SendAsync with the matching
 * response type; the Http* attribute on the method carries the verb, path template and any query
 * template, whose {placeholders} match property names of the request. The one method with logic,
 * GetAllProjectsAsync, splits a long Ids list into batches, sends them concurrently and merges the
 * results into one response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions.Collections;
using Autodesk.Http;
using Autodesk.Http.Reflection;
using Autodesk.Management.Client.Entities.Users;
using Autodesk.Management.Client.Entities.Projects;
using Autodesk.Management.Client.Entities.Models;
using Autodesk.Extensions;

namespace Autodesk.Management.Client
{
    public class ManagementClient : IManagementClient
    {
        private readonly IReflectedRestClient _client;

        public ManagementClient(IReflectedRestClient client)
        {
            Check.IsNotNull(client, nameof(client));
            _client = client;
        }

        #region Projects
        /// <summary>
        /// Shares its path with UnLockProjectAsync; the two differ only by verb, PUT here and
        /// DELETE there.
        /// </summary>
        [HttpPut(PathTemplate = "api/projects/{Id}/lock")]
        public Task<LockProjectResponse> LockProjectAsync(LockProjectRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<LockProjectResponse>(request, token);
        }

        [HttpDelete(PathTemplate = "api/projects/{Id}/lock")]
        public Task<UnLockProjectResponse> UnLockProjectAsync(UnLockProjectRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<UnLockProjectResponse>(request, token);
        }

        [HttpPost(PathTemplate = "api/projects/{Id}/projectupgrade")]
        public Task<CreateProjectUpgradeJobResponse> CreateProjectUpgradeJobAsync(CreateProjectUpgradeJobRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<CreateProjectUpgradeJobResponse>(request, token);
        }

        [HttpPut(PathTemplate = "api/projects/{Id}/projectupgrade/{JobId}")]
        public Task<UpdateProjectUpgradeJobResponse> UpdateProjectUpgradeJobAsync(UpdateProjectUpgradeJobRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<UpdateProjectUpgradeJobResponse>(request, token);
        }

        [HttpGet(PathTemplate = "api/projects/{Id}/projectupgrade/{JobId}")]
        public Task<GetProjectUpgradeJobResponse> GetProjectUpgradeJobAsync(GetProjectUpgradeJobRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetProjectUpgradeJobResponse>(request, token);
        }

        [HttpGet(PathTemplate = "api/projects/{Id}/projectupgrade")]
        public Task<GetAllProjectUpgradeJobsResponse> GetAllProjectUpgradeJobsAsync(GetAllProjectUpgradeJobsRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetAllProjectUpgradeJobsResponse>(request, token);
        }
        #endregion

        #region Users
        /// <summary>
        /// The path has no id placeholder; GetUserRequest supplies the user id through its header
        /// instead.
        /// </summary>
        [HttpGet(PathTemplate = "api/users/@me")]
        public Task<GetUserResponse> GetUserAsync(GetUserRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetUserResponse>(request, token);
        }
        #endregion

        #region Priors
        /// <summary>
        /// The version key is written already percent-encoded in the template, and
        /// EncodedConsolidatedUriFormatProvider URL-encodes each value substituted into the query.
        /// </summary>
        [HttpGet(PathTemplate = "api/projects", QueryTemplate = "filter%5Bversion%5D={VersionFilter}&externalService={ExternalService}&source={Source}&ids={Ids}", UriFormatProvider = typeof(EncodedConsolidatedUriFormatProvider))]
        public async Task<GetAllProjectsResponse> GetAllProjectsAsync(GetAllProjectsRequest request, CancellationToken token = default)
        {
            // Largest number of Ids sent in one request.
            const int maximumCalls = 45;

            // Null, empty or at most 45 Ids go out as a single request with no merging; Count()
            // enumerates Ids once more here.
            if (request.Ids == null || !request.Ids.Any() || request.Ids.Count() <= maximumCalls)
            {
                return await _client.SendAsync<GetAllProjectsResponse>(request, token).ConfigureAwait(false);
            }

            // Example: 100 Ids give chunks of 45, 45 and 10, so three requests.
            var chunks = request.Ids.Chunk(maximumCalls);
            var requests = chunks
                .Select(x =>
                {
                    // Each batch gets a fresh request copying the filter fields, with only Ids
                    // replaced.
                    var r = new GetAllProjectsRequest()
                    {
                        ExternalService = request.ExternalService,
                        Ids = x,
                        Source = request.Source,
                        VersionFilter = request.VersionFilter
                    };
                    // Headers and Properties are copied per batch so every sub-request carries the
                    // caller's headers and properties.
                    r.Headers.AddRange(request.Headers);
                    r.Properties.AddRange(request.Properties);
                    return r;
                });

            // Both Selects are lazy; Task.WhenAll enumerates them, building and starting all batch
            // requests at once. If any send faults, WhenAll throws and no merged response is
            // returned.
            var tasks = requests.Select(x => _client.SendAsync<GetAllProjectsResponse>(x, token));
            var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

            var results = new List<Project>();
            // The first response is returned unless a batch fails.
            var returnMessage = responses.First();
            foreach (var response in responses)
            {
                // Projects from every successful batch are gathered; each such response needs a
                // non-null Projects, as List.AddRange rejects null.
                if (response.IsSuccessStatusCode)
                {
                    results.AddRange(response.Projects);
                }
                else
                {
                    // A failed batch becomes the returned response, so with several failures the
                    // last one in batch order wins. Example: ok with 3, failed, ok with 2 returns
                    // the failed response holding 5 projects.
                    returnMessage = response;
                }
            }

            // The chosen response's own Projects are replaced by the merged list, even when that
            // response failed.
            returnMessage.Projects = results;

            return returnMessage;
        }

        [HttpGet(PathTemplate = "api/projects/{Id}")]
        public Task<GetProjectResponse> GetProjectAsync(GetProjectRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetProjectResponse>(request, token);
        }

        /// <summary>
        /// Looks up by external id but returns the same GetProjectResponse type as GetProjectAsync.
        /// </summary>
        [HttpGet(PathTemplate = "api/projects/external/{Id}")]
        public Task<GetProjectResponse> GetProjectByExternalIdAsync(GetProjectByExternalIdRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetProjectResponse>(request, token);
        }

        /// <summary>
        /// The {Id} placeholder is filled from CreateProjectRequest.Id, which reads Project.Id.
        /// </summary>
        [HttpPost(PathTemplate = "api/projects/{Id}")]
        public Task<CreateProjectResponse> CreateProjectAsync(CreateProjectRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<CreateProjectResponse>(request, token);
        }

        [HttpPut(PathTemplate = "api/projects/{Id}")]
        public Task<UpdateProjectResponse> UpdateProjectAsync(UpdateProjectRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<UpdateProjectResponse>(request, token);
        }

        #endregion

        #region Models
        /// <summary>
        /// Uses the default format provider, so unlike GetAllProjectsAsync its query values get no
        /// extra URL-encoding here, and Ids are never batched.
        /// </summary>
        [HttpGet(PathTemplate = "api/projects/{ProjectId}/models", QueryTemplate = "deletedModels={IncludeDeletedModels}&externalService={ExternalService}&source={Source}&ids={Ids}")]
        public Task<GetAllModelsResponse> GetAllModelsAsync(GetAllModelsRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetAllModelsResponse>(request, token);
        }

        [HttpGet(PathTemplate = "api/projects/{ProjectId}/internalmodels")]
        public Task<GetInternalModelsResponse> GetInternalModelsAsync(GetInternalModelsRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetInternalModelsResponse>(request, token);
        }

        [HttpGet(PathTemplate = "api/projects/{ProjectId}/models/{ModelId}")]
        public Task<GetModelResponse> GetModelAsync(GetModelRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<GetModelResponse>(request, token);
        }

        [HttpPut(PathTemplate = "api/projects/{ProjectId}/models/{ModelId}")]
        public Task<UpdateModelResponse> UpdateModelAsync(UpdateModelRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<UpdateModelResponse>(request, token);
        }

        [HttpDelete(PathTemplate = "api/projects/{ProjectId}/models/{ModelId}")]
        public Task<DeleteModelResponse> DeleteModelAsync(DeleteModelRequest request, CancellationToken token = default)
        {
            return _client.SendAsync<DeleteModelResponse>(request, token);
        }
        #endregion
    }
}
