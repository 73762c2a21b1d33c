/*
 * Declares the asynchronous operations on projects, project upgrade jobs, users and models. Each
 * method takes one request object holding the ids and filters and returns a task of its matching
 * response type. Every method takes an optional CancellationToken that defaults to default, so
 * callers can leave it out.
 */
using Autodesk.Management.Client.Entities.Models;
using Autodesk.Management.Client.Entities.Projects;
using Autodesk.Management.Client.Entities.Users;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Management.Client;

public interface IManagementClient
{
    /// <summary>
    /// Lock and unlock take only a project Guid; their responses add no members, so a caller gets
    /// nothing project-specific back.
    /// </summary>
    Task<LockProjectResponse> LockProjectAsync(LockProjectRequest request, CancellationToken token = default);

    Task<UnLockProjectResponse> UnLockProjectAsync(UnLockProjectRequest request, CancellationToken token = default);

    Task<CreateProjectUpgradeJobResponse> CreateProjectUpgradeJobAsync(CreateProjectUpgradeJobRequest request, CancellationToken token = default);

    /// <summary>
    /// The target job ids come from the request's ProjectUpgradeJob, which must be set before the
    /// call.
    /// </summary>
    Task<UpdateProjectUpgradeJobResponse> UpdateProjectUpgradeJobAsync(UpdateProjectUpgradeJobRequest request, CancellationToken token = default);

    Task<GetProjectUpgradeJobResponse> GetProjectUpgradeJobAsync(GetProjectUpgradeJobRequest request, CancellationToken token = default);

    Task<GetAllProjectUpgradeJobsResponse> GetAllProjectUpgradeJobsAsync(GetAllProjectUpgradeJobsRequest request, CancellationToken token = default);

    Task<GetUserResponse> GetUserAsync(GetUserRequest request, CancellationToken token = default);
    Task<GetAllProjectsResponse> GetAllProjectsAsync(GetAllProjectsRequest request, CancellationToken token = default);

    Task<GetProjectResponse> GetProjectAsync(GetProjectRequest request, CancellationToken token = default);

    /// <summary>
    /// Answers with the same GetProjectResponse type as GetProjectAsync, but takes a string id
    /// rather than a Guid.
    /// </summary>
    Task<GetProjectResponse> GetProjectByExternalIdAsync(GetProjectByExternalIdRequest request, CancellationToken token = default);

    Task<CreateProjectResponse> CreateProjectAsync(CreateProjectRequest request, CancellationToken token = default);

    Task<UpdateProjectResponse> UpdateProjectAsync(UpdateProjectRequest request, CancellationToken token = default);

    Task<GetAllModelsResponse> GetAllModelsAsync(GetAllModelsRequest request, CancellationToken token = default);

    /// <summary>
    /// Its response pairs the project's string ids with C4RProjectGuid and C4RModels.
    /// </summary>
    Task<GetInternalModelsResponse> GetInternalModelsAsync(GetInternalModelsRequest request, CancellationToken token = default);

    Task<GetModelResponse> GetModelAsync(GetModelRequest request, CancellationToken token = default);

    /// <summary>
    /// The model id is taken from request.Model.Id, so Model must be set.
    /// </summary>
    Task<UpdateModelResponse> UpdateModelAsync(UpdateModelRequest request, CancellationToken token = default);

    Task<DeleteModelResponse> DeleteModelAsync(DeleteModelRequest request, CancellationToken token = default);
}
