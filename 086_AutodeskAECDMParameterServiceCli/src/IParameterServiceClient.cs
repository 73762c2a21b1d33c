using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.ParameterServiceClient.Abstractions;

/// <summary>
/// Client contract for the parameter service: account setup, group and collection lifecycle,
/// permissions and definitions.
/// </summary>
public interface IParameterServiceClient
{
    /// <summary>
    /// Create parameter definitions in APS group / collection with this service under a specific project
    /// </summary>
    /// <param name="accountId">An account guid with respect to A360 or BIM 360</param>
    /// <param name="groupId">An APS parameter group id</param>
    /// <param name="collectionId">An APS paramter collection under the APS parameter group</param>
    /// <param name="parameters">A collection of parameters sorted as Local Parameter</param>
    public Task<APSParameterDefResponse> CreateParameterDefinitionsAsync(string accountId, string groupId, string collectionId, IList<LocalParameterDef> parameters);

    /// <summary>
    /// Activate a parameter service for the account
    /// </summary>
    /// <param name="tenantId">A tenant guid for the account</param>
    /// <param name="serviceId">The service guid for the parameter service</param>
    public Task<APSActiveServiceResponse> ActiveParameterServiceAsync(string accountId, string tenantId, string serviceId, CancellationToken cancellationToken);

    /// <summary>
    /// Create an aps parameter group for the acount
    /// </summary>
    public Task<APSCreationResponse> CreateParameterGroupAsync(Guid accountId, string groupId, CancellationToken cancellationToken);

    /// <summary>
    /// Patch an aps parameter group permission for an everyone user and a service
    /// </summary>
    public Task<APSPatchPermissionResponse> PatchParameterGroupPermissionsAsync(Guid accountId, string groupId, string userGroupId, string serviceId, CancellationToken cancellationToken);

    /// <summary>
    /// Is the existing aps parameter group
    /// </summary>
    /// <returns>True/False</returns>
    public Task<bool> IsExistingParameterGroupAsync(Guid accountId, string groupId, CancellationToken cancellationToken);

    /// <summary>
    /// Delete an aps parameter group
    /// </summary>
    public Task DeleteParameterGroupAsync(Guid accountId, string groupId, CancellationToken cancellationToken);

    /// <summary>
    /// Create an aps parameter collection in aps parameter group
    /// </summary>
    public Task<APSCreationResponse> CreateParameterCollectionAsync(Guid accountId, string groupId, string collectionId, CancellationToken cancellationToken);

    /// <summary>
    /// Patch an aps parameter collection permission for an everyone user and a service
    /// </summary>
    public Task<APSPatchPermissionResponse> PatchParameterCollectionPermissionsAsync(Guid accountId, string groupId, string collectionId, string userGroupId, string serviceId, CancellationToken cancellationToken);

    /// <summary>
    /// Is the existing aps parameter collection with the account group and collection Id
    /// </summary>
    /// <returns>True/False</returns>
    public Task<bool> IsExistingParameterCollectionAsync(Guid accountId, string groupId, string collectionId, CancellationToken cancellationToken);

    /// <summary>
    /// Delete an aps parameter collection
    /// </summary>
    public Task DeleteParameterCollectionAsync(Guid accountId, string groupId, string collectionId, CancellationToken cancellationToken);
}
