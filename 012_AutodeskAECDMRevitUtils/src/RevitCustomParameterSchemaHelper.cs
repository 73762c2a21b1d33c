using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Schema.SchemaRepository;
using Microsoft.Extensions.Logging;
using System;
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.AECDM.SchemaServiceClient;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using UUIDNext;

namespace Autodesk.AECDM.Revit.Utils;

/// <summary>
/// Utility to register Revit local parameters as APS parameter schemas.
/// </summary>
/// <remarks>This class provides methods to bulk register all user-created Revit parameters as parameter schemas
/// for use in cloud-based parameter services. It is designed for environments where Revit parameter definitions must
/// be synchronized with a parameter management service. The class is not thread-safe and should be used within the
/// context of an active Revit API proxy.</remarks>
public class RevitCustomParameterSchemaHelper
{
    protected readonly ILogger _logger;
    public const string APSGroupId = "LocalParameters";
    public const string APSCollectionId = "Revit";

    protected RevitCustomParameterSchemaHelper(ILogger logger)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }
    public RevitCustomParameterSchemaHelper(ILogger<RevitCustomParameterSchemaHelper> logger)
        : this((ILogger)logger)
    { }

    protected static bool ContainsProhibitedCharacters(string parameterName)
    {
        if (string.IsNullOrEmpty(parameterName))
            return false;
        // An empty or null name counts as having no prohibited characters.
        return parameterName.IndexOfAny(ProhibitedCharacters) >= 0;
    }

    private static readonly char[] ProhibitedCharacters = new[]
        { '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '`', '~' };

    private Dictionary <string, HashSet<string>> _dedupParamUuid2RevitParamTypeIds = new();
    /// <summary>
    /// Attempts to add a valid parameter definition to the registration collection and schema repository if it
    /// meets all validation criteria.
    /// </summary>
    /// <remarks>A parameter definition is considered valid only if it is visible, part of the schema, has a valid type ID, and is not already registered or failed.
    /// This method does not add the parameter if it is already present in the registration collection, schema repository, or
    /// failed collection. Exceptions are logged and the method returns false if any required information is missing or invalid.</remarks>
    /// <param name="paramDef">The parameter definition to add, represented as an internal definition proxy.</param>
    /// <param name="parameterUtil">The parameter utility proxy used to obtain the parameter schema for the definition.</param>
    /// <param name="failedSchemas">The collection of already failed parameter schemas, used to prevent duplicate additions.</param>
    /// <param name="customRepo">The collection of RevitCustomParameterSchema objects representing the existing application-side schema
    /// repository.</param>
    /// <param name="toRegisterParamDefs">The collection of parameter definitions that need to be submit to APS. Receives the new parameter
    /// definition if it is valid and not already present.</param>
    /// <returns>true if the parameter definition was valid and successfully added; otherwise, false.</returns>
    public virtual bool TryAddParamDef(IInternalDefinitionProxy paramDef, IParameterUtilProxy parameterUtil, HashSet<APSParameterDefFailure> failedSchemas, HashSet<RevitCustomParameterSchema> customRepo, Dictionary<string, ParameterRegistrationInfo> toRegisterParamDefs, string accountId)
    {
        if (paramDef == null || string.IsNullOrEmpty(accountId))
            return false;
        if (!paramDef.IsVisible())
            return false;

        var paramSchema = parameterUtil.GetParameterSchema(paramDef);
        // A schema without spec id or type id cannot be turned into an APS data type or mapped
        // back, so it is dropped rather than registered partially.
        if (paramSchema == null || (paramSchema.ParameterSpecId == null || paramSchema.TypeId == null))
        {
            _logger?.LogWarning($"Parameter id: {paramDef.GetId()} has no schema or specId or typeId, skip it.");
            return false;
        }
        var typeIdStr = paramSchema.TypeId;
        if (!paramSchema.IsSharedParameter() && !paramSchema.IsLocalParameter())
        {
            _logger?.LogError($"Schema typeid: {typeIdStr} has unknown type, skip it.");
            return false;
        }

        var isReadonly = paramSchema.ParameterIsReadOnly;
        // Guid.Parse throws on an account id that is not a GUID; PrepareRegisterParamDefs catches
        // that per parameter, so every parameter is skipped and logged.
        var guid = System.Guid.Parse(accountId);
        // The id is a name-based UUID scoped by the account GUID over name, data type id,
        // lowercase read-only flag and parameter type joined by ':', with null fields dropped; the
        // same inputs always give the same id, so two Revit definitions that agree on these fields
        // collapse to one APS definition.
        var paramUuid = UUIDNext.Uuid.NewNameBased(guid, string.Join(":",
            new[] {paramDef.GetName(),paramDef.GetDataTypeId(), isReadonly.ToString().ToLower(),paramSchema.ParameterType}.Where(field => field != null))).ToString("N");
        // Every Revit type id that hashed to this id is remembered even when the definition is
        // later skipped, so a single registration can map all of them in
        // UpdateParameterUtilMapping.
        if (_dedupParamUuid2RevitParamTypeIds.ContainsKey(paramUuid))
        {
            if (!_dedupParamUuid2RevitParamTypeIds[paramUuid].Contains(paramDef.GetTypeId()))
            {
                _dedupParamUuid2RevitParamTypeIds[paramUuid].Add(paramDef.GetTypeId());
            }
        }
        else
        {
            _dedupParamUuid2RevitParamTypeIds[paramUuid] = new HashSet<string> { paramDef.GetTypeId() };
        }
        // The dedup record above is kept before this check on purpose; a definition skipped here
        // as already queued still has its type id recorded for mapping.
        if (failedSchemas.Any(s => s.Id == paramUuid) ||
             (customRepo != null && customRepo.Any(c => c.TypeId.Contains(paramSchema.ParameterUniqueId))) ||
            toRegisterParamDefs.ContainsKey(paramUuid))
        {
            // no need to re-try if it has failed before.
            return false;
        }

        if (ContainsProhibitedCharacters(paramSchema.ParameterName))
        {
            _logger?.LogWarning($"Parameter Schema {typeIdStr} contains prohibited characters in Parameter Name: '{paramSchema.ParameterName}'. Skipping parameter.");
            return false;
        }

        var dataTypeId = paramDef.GetDataTypeId();
        // Category data types get the category form of the type id and all others the V2 custom
        // parameter form; an empty result means no APS equivalent exists and the parameter is
        // skipped.
        var apsDataTypeId = TypeIdVersionManager.IsCategoryTypeId(dataTypeId)
            ? TypeIdVersionManager.MakeForgeCategoryTypeId(dataTypeId)
            : TypeIdVersionManager.MakeV2CustomParameterTypeId(dataTypeId);
        if (string.IsNullOrEmpty(apsDataTypeId))
        {
            _logger?.LogDebug($"Parameter override error: {dataTypeId} -> {apsDataTypeId}");
            return false;
        }
        // The raw schema is rewritten only when the data type id changes, by plain text
        // replacement of every occurrence, so the stored schema names the APS type the definition
        // is registered with.
        var overridenSchemaString =dataTypeId==apsDataTypeId ? paramSchema.ParameterRawJsonString.ToString() : paramSchema.ParameterRawJsonString.ToString().Replace(dataTypeId, apsDataTypeId);
        // CRLF pairs are stripped so the stored schema string is a single line; lone LF characters
        // are left in place.
        overridenSchemaString = overridenSchemaString.Replace("\r\n", "");
        // Entries are keyed by the name-based id, which is also what the precheck and registration
        // responses are resolved back to.
        toRegisterParamDefs[paramUuid] = new ParameterRegistrationInfo(
            overridenSchemaString,
            typeIdStr,
            new LocalParameterDef(paramUuid, paramSchema.ParameterName,
            apsDataTypeId, isReadonly));

        return true;
    }

    /// <summary>
    /// Prepares a collection of parameter registration information for eligible Revit custom parameters.
    /// </summary>
    /// <remarks>This method scans all user-created parameters in the Revit document and evaluates each for
    /// registration eligibility, excluding those that have already failed, exist in the custom parameter schemas, or
    /// are not visible. Parameters that are eligible are added to the returned collection. The method logs the number
    /// of qualifying parameters found.</remarks>
    /// <param name="revitProxy">The Revit proxy instance used to access user-created parameters in the Revit document. Cannot be null.</param>
    /// <param name="failedRegsiteredParamSchemas">A set of APSParameterDefFailure objects representing parameters that have previously failed registration.
    /// Parameters present in this set are excluded from the result.</param>
    /// <param name="customParameterSchemas">A set of RevitCustomParameterSchema objects representing parameters that already exist in the custom
    /// parameter schema repo. Parameters whose schema type ID is contained in this set are excluded from the result.</param>
    /// <returns>An IDictionary whose keys are parameter IDs and values are ParameterRegistrationInfo objects containing details of
    /// parameters eligible for registration. Only parameters that are visible and not already failed or present in the
    /// exception sets are included.</returns>
    public IDictionary<string, ParameterRegistrationInfo> PrepareRegisterParamDefs(IRevitProxy revitProxy, IParameterUtilProxy parameterutil,
        HashSet<APSParameterDefFailure> failedRegsiteredParamSchemas, HashSet< RevitCustomParameterSchema> customParameterSchemas,
            string accountId)
    {
        var toRegisterParamDefs = new Dictionary<string, ParameterRegistrationInfo>();
        // One bad parameter must not stop the scan, so each is processed in its own try and only
        // logged on failure.
        foreach (var paramDef in revitProxy.GetUserCreatedParameters())
        {
            try
            {
                TryAddParamDef(paramDef, parameterutil, failedRegsiteredParamSchemas, customParameterSchemas, toRegisterParamDefs, accountId);
            }
            catch (Exception ex)
            {
                _logger?.LogWarning($"Skip processing custom parameter {paramDef.GetId()}: {ex.Message}");
            }
        }

        _logger?.LogInformation($"Found {toRegisterParamDefs.Count} custom parameters.");

        return toRegisterParamDefs;
    }

    protected virtual bool UpdateParameterUtilMapping(
    IParameterUtilProxy parameterUtil,
    ISchemaRepository? schemaRepo,
    IDictionary<string, ParameterRegistrationInfo> toRegisterParamDefs,
    string apsParameterDefId)
    {
        // The APS id carries the parameter UUID; only entries still pending in toRegisterParamDefs
        // can be mapped.
        var paramUuid = RevitCustomParameterSchema.ExtractParameterUuId(apsParameterDefId);

        if (toRegisterParamDefs.TryGetValue(paramUuid, out var paramInfo))
        {
            var revitLocalParamTypeId = paramInfo.RevitLocalParamTypeId;
            // An empty reconciled schema leaves both the schema repository and the type id mapping
            // untouched and returns false.
            var overriddenRawSchema = ReconcilelRawSchemaToASR(paramInfo.SchemaRawJsonString, revitLocalParamTypeId, apsParameterDefId);
            if (!string.IsNullOrEmpty(overriddenRawSchema)
                )
            {
                // schemaRepo is declared nullable but dereferenced here, so callers reaching this
                // point must pass a repository.
                schemaRepo!.CustomSchemaRepo.Add(new RevitCustomParameterSchema(apsParameterDefId, overriddenRawSchema));
                if (_dedupParamUuid2RevitParamTypeIds.TryGetValue(paramUuid, out var revitParamTypeIds))
                {
                    // De-dup: update all revit param type id in the parameter utility mapping
                    foreach (var revitParamTypeId in revitParamTypeIds)
                    {
                        // All Revit type ids that deduplicated to this UUID point at the same APS
                        // definition id.
                        parameterUtil.TypeIdInRevitToASRTypeId[revitParamTypeId] = apsParameterDefId;
                    }
                }
                else
                {
                    // legacy path
                    parameterUtil.TypeIdInRevitToASRTypeId[revitLocalParamTypeId] = apsParameterDefId;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Validates that all registered parameter definitions exist in ASR before assigning custom parameters to elements.
    /// 
    /// This method performs a batch pre-check to verify that all custom parameter schemas registered during the 
    /// initial parameter scan actually exist in ASR (Autodesk Schema Registry). This prevents assignment of 
    /// non-existent parameters to elements, which would cause parameter assignment failures.
    /// </summary>
    /// <remarks>
    /// The method works by:
    /// 1. Breaking parameter registration info into chunks for efficient API calls
    /// 2. Mapping local parameter IDs to ASR schema IDs using account ID
    /// 3. Querying ASR to check schema existence
    /// 4. Updating the schema repository and parameter utility mappings for existing schemas
    /// 5. Removing found schemas from the registration divergion to avoid redundant registration attempts
    /// 
    /// </remarks>
    /// <param name="parameterUtil">
    /// Parameter utility proxy instance used to update the mapping between Revit local parameter type IDs 
    /// and ASR schema type IDs.
    /// </param>
    /// <param name="schemaRepo">
    /// Schema repository instance where discovered schemas will be cached for future reference.
    /// </param>
    /// <param name="schemaServiceClient">
    /// Client for communicating with ASR services to check schema existence.
    /// </param>
    /// <param name="toRegisterParamDefs">
    /// Dictionary mapping parameter IDs to their registration information. Successfully verified parameters 
    /// are removed from this collection.
    /// </param>
    /// <param name="accountId">
    /// AECDS account ID, used to construct fully qualified ASR schema IDs.
    /// </param>
    /// <param name="chunkSize">
    /// Number of parameter definitions to process in each batch check. Defaults to 250.
    /// Larger values reduce the number of API calls but may increase individual request time.
    /// </param>
    /// <returns>
    /// A task representing the asynchronous pre-check operation. The task completes when all parameter 
    /// definitions have been checked, though individual batch failures are handled gracefully and logged 
    /// as warnings.
    /// </returns>
    /// <example>
    /// <code>
    /// await revitHelper.PrecheckRegisteredParameters(
    ///     parameterUtil, 
    ///     schemaRepo, 
    ///     schemaServiceClient, 
    ///     customParameterInfo, 
    ///     "account-123-456"
    /// );
    /// </code>
    /// </example>
    public async Task PrecheckRegisteredParameters(
        IParameterUtilProxy parameterUtil,
        ISchemaRepository schemaRepo,
        ISchemaServiceClient schemaServiceClient,
        IDictionary<string, ParameterRegistrationInfo> toRegisterParamDefs,
        string accountId,
        int chunkSize = 250)
    {
        // Split into chunks (adjustable)
        var batches = BreakListIntoChunks(toRegisterParamDefs.Values.ToList(), chunkSize);

        // Process each chunk sequentially (avoids rate limits)
        foreach (var batch in batches)
        {
            // A failed batch is logged and skipped; its parameters stay in toRegisterParamDefs and
            // go through normal registration.
            try
            {
                // Schema ids are built from the account id without dashes plus definition id and
                // version, e.g. "parameters.<account>:<uuid>-<version>".
                var checkResult = await schemaServiceClient.BatchCheckSchemasExistenceAsync(
                    batch.Select(p => MapLocalParameterIdAndVersionToASRSchemaId(accountId, p)).ToList(), default).ConfigureAwait(false);

                // Return ASR parameter def IDs for existing schemas
                foreach (var existingSchemaId in checkResult.Exists)
                {
                    // Removal only follows a successful mapping, so an existing schema that could
                    // not be reconciled is still submitted for registration.
                    if (UpdateParameterUtilMapping(parameterUtil, schemaRepo, toRegisterParamDefs, existingSchemaId))
                    {
                        // If overriden schema is added to the schema repository, clear it from the parameter not found list
                        toRegisterParamDefs.Remove(RevitCustomParameterSchema.ExtractParameterUuId(existingSchemaId));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogWarning($"Precheck registered parameters failed because of {ex.Message}, skip precheck.");
            }
        }
    }

    /// <summary>
    /// Creates APS parameter group and collection for given aecds account.
    /// Returns True if create succeess.
    /// </summary>
    public async Task<bool> CreateParameterGroupAndCollectionAsync(IBim360AdministrationClient administrationClient, IAuthernticationClient authernticationClient, IParameterServiceClient parameterServiceClient, string aecdsAccountId, string serviceId)
    {
        var success = await CreateParameterGroupAndCollectionAsync(administrationClient, authernticationClient, parameterServiceClient, aecdsAccountId, APSGroupId, APSCollectionId, serviceId).ConfigureAwait(false);
        return success;
    }

    private async Task<(string?, string?)> GetTeneantIdAndEveryoneGroupIdAsync(IBim360AdministrationClient administrationClient, IAuthernticationClient authernticationClient, System.Guid accountGuid)
    {
        string? tenantId = null, userGroupId = null;
        try
        {
            // Any failure leaves one or both ids null, which the caller treats as a failed setup
            // instead of an exception.
            tenantId = await administrationClient.GetAccountTenantIdAsync(accountGuid, default);
            userGroupId = await authernticationClient.GetAccountEveryoneUserGroupIdAsync(tenantId!, default);
            _logger?.LogInformation($"Get tenant id {tenantId} and everyone group id {userGroupId} succeeded.");
        }
        catch (ArgumentException ex)
        {
            _logger?.LogError($"Get tenant id or everyone group id failed because of invalid argument: {ex.Message}.");
        }
        catch (ParameterServiceClientException ex)
        {
            _logger?.LogError($"Get tenant id or everyone group id failed because of: {ex.Message}.");
        }
        catch (Exception ex)
        {
            _logger?.LogError($"Get tenant id or everyone group id failed because of {ex.Message}.");
        }

        return (tenantId, userGroupId);
    }

    private async Task DeleteGroupAsync(IParameterServiceClient parameterServiceClient, System.Guid accountGuid, string apsGroupId)
    {
        try
        {
            await parameterServiceClient.DeleteParameterGroupAsync(accountGuid, apsGroupId, default).ConfigureAwait(false);
            _logger?.LogInformation($"Delete parameter group {apsGroupId} succeeded.");
        }
        catch (Exception ex)
        {
            _logger?.LogError($"Delete parameter group {apsGroupId} failed because of {ex.Message}.");
        }
    }

    private async Task DeleteCollectionAsync(IParameterServiceClient parameterServiceClient, System.Guid accountGuid, string apsGroupId, string apsCollectionId)
    {
        try
        {
            await parameterServiceClient.DeleteParameterCollectionAsync(accountGuid, apsGroupId, apsCollectionId, default).ConfigureAwait(false);
            _logger?.LogInformation($"Delete parameter group {apsGroupId} and collection {apsCollectionId} Succeeded.");
        }
        catch (ArgumentException ex)
        {
            _logger?.LogError($"Delete parameter collection {apsCollectionId} failed  because of invalid argument: {ex.Message}.");
        }
        catch (ParameterServiceClientException ex)
        {
            _logger?.LogError($"Delete parameter collection {apsCollectionId} failed  because of: {ex.Message}.");
        }
        catch (Exception ex)
        {
            _logger?.LogError($"Delete parameter collection {apsCollectionId} failed because of {ex.Message}.");
        }
    }

    private async Task<APSCreationStatus> CreateParameterGroupAsync(IParameterServiceClient parameterServiceClient, string aecdsAccountId, string tenantId, string apsGroupId, string userGroupId, string serviceId)
    {
        var accountGuid = System.Guid.Parse(aecdsAccountId);
        var createGroupResult = new APSCreationResponse(APSCreationStatus.Failed, "Unknown error");
        try
        {
            // The parameter service must be activated for the account before a group can be
            // created in it.
            var serviceResponse = await parameterServiceClient.ActiveParameterServiceAsync(aecdsAccountId, tenantId, serviceId, default).ConfigureAwait(false);
            if (serviceResponse == null || !serviceResponse.IsActivated)
            {
                _logger?.LogError($"Activate parameter service for account {aecdsAccountId} failed. {serviceResponse?.Message}");
                return APSCreationStatus.Failed;
            }
            createGroupResult = await parameterServiceClient.CreateParameterGroupAsync(accountGuid, apsGroupId, default).ConfigureAwait(false);
            if (createGroupResult == null || createGroupResult.Status == APSCreationStatus.Failed)
            {
                _logger?.LogError(createGroupResult?.Message);
                return APSCreationStatus.Failed;
            }
            _logger?.LogInformation(createGroupResult.Message);
            // Group permissions are granted to the account's everyone group for the given service.
            var groupPermissionRes = await parameterServiceClient.PatchParameterGroupPermissionsAsync(accountGuid, apsGroupId, userGroupId, serviceId, default).ConfigureAwait(false);
            if (groupPermissionRes == null || !groupPermissionRes.IsPatched)
            {
                _logger?.LogError($"Patch parameter group {apsGroupId} permissions failed because of: {groupPermissionRes?.Message}.");
                // Rollback only deletes a group this call created; a group that already existed is
                // kept.
                if (createGroupResult.Status == APSCreationStatus.Created)
                {
                    await DeleteGroupAsync(parameterServiceClient, accountGuid, apsGroupId).ConfigureAwait(false);
                }
                return APSCreationStatus.Failed;
            }
            _logger?.LogInformation(groupPermissionRes.Message);
        }
        catch (Exception ex)
        {
            _logger?.LogError($"Create parameter group {apsGroupId} failed because of {ex.Message}.");
            return APSCreationStatus.Failed;
        }
        // The returned status tells the collection step whether the group was newly created, which
        // decides rollback there.
        return createGroupResult.Status;
    }

    private async Task<bool> CreateParameterCollectionAsync(IParameterServiceClient parameterServiceClient, System.Guid accountGuid, string apsGroupId, string apsCollectionId, string userGroupId, string serviceId, APSCreationStatus groupCreationStatus)
    {
        try
        {
            var createCollectionResult = await parameterServiceClient.CreateParameterCollectionAsync(accountGuid, apsGroupId, apsCollectionId, default).ConfigureAwait(false);
            if (createCollectionResult == null || createCollectionResult.Status == APSCreationStatus.Failed)
            {
                _logger?.LogError(createCollectionResult?.Message);
                return false;
            }
            _logger?.LogInformation(createCollectionResult.Message);
            var collectionPermissionRes = await parameterServiceClient.PatchParameterCollectionPermissionsAsync(accountGuid, apsGroupId, apsCollectionId, userGroupId, serviceId, default).ConfigureAwait(false);
            if (collectionPermissionRes == null || !collectionPermissionRes.IsPatched)
            {
                _logger?.LogError($"Patch parameter collection {apsCollectionId} permissions failed because of: {collectionPermissionRes?.Message}.");
                // The collection, and then the group, are removed only when this run created them,
                // so pre-existing resources survive a permission failure.
                if (createCollectionResult.Status == APSCreationStatus.Created)
                {
                    await DeleteCollectionAsync(parameterServiceClient, accountGuid, apsGroupId, apsCollectionId).ConfigureAwait(false);
                    // Only delete the group if it was created by us. NOT if exists already
                    if (groupCreationStatus == APSCreationStatus.Created)
                    {
                        await DeleteGroupAsync(parameterServiceClient, accountGuid, apsGroupId).ConfigureAwait(false);
                    }
                }
                return false;
            }
            _logger?.LogInformation(collectionPermissionRes.Message);
        }
        catch (Exception ex)
        {
            _logger?.LogError($"Create parameter collection {apsCollectionId} failed because of {ex.Message}.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Creates APS parameter group and collection for given aecds account and parameter group and collection id.
    /// Requires admin permission.
    /// Returns True if create succeess.
    /// </summary>
    public async Task<bool> CreateParameterGroupAndCollectionAsync(IBim360AdministrationClient administrationClient, IAuthernticationClient authernticationClient, IParameterServiceClient parameterServiceClient, string aecdsAccountId, string apsGroupId, string apsCollectionId, string serviceId)
    {
        try
        {
            var accountGuid = System.Guid.Parse(aecdsAccountId);
            // The tenant id is needed for activation and the everyone group id for both permission
            // patches; without either nothing is created.
            var (tenantId, userGroupId) = await GetTeneantIdAndEveryoneGroupIdAsync(administrationClient, authernticationClient, accountGuid);
            if (tenantId == null || userGroupId == null)
                return false;

            var groupCreationStatus = await CreateParameterGroupAsync(parameterServiceClient, aecdsAccountId, tenantId, apsGroupId, userGroupId, serviceId).ConfigureAwait(false);
            if (groupCreationStatus == APSCreationStatus.Failed)
            {
                return false;
            }
            bool collectionCreated = await CreateParameterCollectionAsync(parameterServiceClient, accountGuid, apsGroupId, apsCollectionId, userGroupId, serviceId, groupCreationStatus).ConfigureAwait(false);
            if (!collectionCreated)
            {
                return false;
            }

            return true;
        }
        catch (ArgumentException ex)
        {
            _logger?.LogError($"Get parameter group or collection failed because of invalid argument: {ex.Message}.");
        }
        catch (ParameterServiceClientException ex)
        {
            _logger?.LogError($"Get parameter group or collection failed because of: {ex.Message}.");
        }
        catch (Exception ex)
        {
            _logger?.LogError($"Get parameter group or collection failed because of {ex.Message}.");
        }
        return false;
    }

    /// <summary>
    /// Submits parameter registration requests to the specified APS parameter group and collection, and updates APS schema repo and parameter utility mappings based on the registration results.
    /// Before querying this method, <see cref="PrecheckRegisteredParameters(IParameterUtilProxy, ISchemaRepository, ISchemaServiceClient, IDictionary{string, ParameterRegistrationInfo}, string, int)"/> already filtered out the parameters that are added to APS parameter already.
    /// It is typical for double station Revit env running PPR cases.
    /// </summary>
    /// <remarks>
    /// The method attempts to register all parameters in the provided dictionary to the APS service. 
    /// Successfully registered parameters are mapped in the parameter utility and schema repository. 
    /// Failures are logged and tracked in the <paramref name="failedRegisteredParamSchemas"/> set.
    /// Exceptions during async operations are caught and logged as well.
    /// When the registration result reports that a parameter definition (ID) already exists on APS sever,
    /// this method uses its look-up result against APS server to update the mapping structures.
    /// This can only happen in certain condition. For example, when asldk client is reusing the session THUB account to push RVT again (e.g. double stations overlap), it can happen.
    /// </remarks>
    /// <param name="schemaRepo">
    /// The schema repository instance where successfully registered parameter definitions' ids and associated local parameter schemas (RevitCustomParameterSchema) will be added.
    /// APS schema repository is crucial to support prioperty-based override (especially discipline change)
    /// </param>
    /// <param name="parameterUtil">
    /// The parameter utility proxy instance where the mapping between local parameter type IDs and parameter definition IDs will be updated.
    /// </param>
    /// <param name="failedRegisteredParamSchemas">
    /// A set to which parameter registration failures are recorded. 
    /// No duplicated failure records.
    /// </param>
    /// <param name="toRegisterParamDefs">
    /// Dictionary of parameter registration info, keyed by parameter ID, containing the parameter definitions to be registered.
    /// After this call, this method will empty the dictionary.
    /// </param>
    /// <returns>
    /// True if any parameters were registered successfully; otherwise, false 
    /// (including cases where no parameters were submitted or no successful registrations occurred).
    /// </returns>
    public async Task<bool> RegisterParameters(IParameterUtilProxy parameterUtil,
        ISchemaRepository? schemaRepo,
        ISet<APSParameterDefFailure> failedRegisteredParamSchemas,
        IDictionary<string, ParameterRegistrationInfo> toRegisterParamDefs,
        IParameterServiceClient parameterServiceClient, string aecdsAccountId)
    {
        return await RegisterParameters(parameterUtil, schemaRepo, failedRegisteredParamSchemas, toRegisterParamDefs, parameterServiceClient, aecdsAccountId, APSGroupId, APSCollectionId).ConfigureAwait(false);
    }
    [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
    public async Task<bool> RegisterParameters(IParameterUtilProxy parameterUtil,
        ISchemaRepository? schemaRepo,
        ISet<APSParameterDefFailure> failedRegisteredParamSchemas,
        IDictionary<string, ParameterRegistrationInfo> toRegisterParamDefs,
        IParameterServiceClient parameterServiceClient, string aecdsAccountId, string apsGroupId, string apsCollectionId)
    {
        // An empty input returns false without calling the service.
        if (toRegisterParamDefs.Count == 0)
        {
            return false;
        }
        try
        {
            var parameters = new List<LocalParameterDef>(toRegisterParamDefs.Count);
            foreach (var p in toRegisterParamDefs.Values)
            {
                parameters.Add(p.LocalParameterDef);
            }
            _logger?.LogInformation($"Start to create parameter definition({aecdsAccountId}, {apsGroupId}, {apsCollectionId}).");
            var response = await parameterServiceClient.CreateParameterDefinitionsAsync(aecdsAccountId, apsGroupId, apsCollectionId, parameters).ConfigureAwait(false);
            int existingSchemaCount = 0;
            int failedCount = 0;
            if (response.Failures != null)
            {
                foreach (var f in response.Failures)
                {
                    // A failure already recorded from an earlier run is neither counted nor logged
                    // again.
                    if (!failedRegisteredParamSchemas.Contains(f))
                    {
                        // we need to verify whether the parameter definition already exists, and if so, we can treat it as success.
                        if (f.Code == "PARAMETER-DUPLICATED-PARAMETER" &&
                            UpdateParameterUtilMapping(parameterUtil, schemaRepo, toRegisterParamDefs, f.Id))
                        {
                            existingSchemaCount++;
                        }
                        else
                        {
                            // Recorded failures make TryAddParamDef skip the same id on later
                            // scans, so they are not retried.
                            failedRegisteredParamSchemas.Add(f);
                            failedCount++;
                            _logger?.LogInformation($"Failure: errId:{f.Id}, code:{f.Code}, title:{f.Title}, details:{f.Details}");
                        }
                    }
                }
            }
            // failed response means that the parameter already exists;
            if (existingSchemaCount == 0)
            {
                if (response.ParameterDefinitions == null || response.ParameterDefinitions.Count == 0)
                {
                    _logger?.LogInformation($"Parameter registration completed: 0 succeeded. {failedCount} failed.");
                    return false;
                }
            }

            _logger?.LogInformation($"Parameter registration completed: {(response.ParameterDefinitions?.Count ?? 0) + existingSchemaCount} succeeded. {failedCount} failed.");
            // Update parameter mapping and schema repo
            if (response.ParameterDefinitions != null)
            {
                foreach (var paramDef in response.ParameterDefinitions)
                {
                    // the call back will update toRegisterParamDefs for successfully added schemas
                    // will not update failedRegisteredParamSchemas for that we don't do retry
                    UpdateParameterUtilMapping(parameterUtil, schemaRepo, toRegisterParamDefs, paramDef.APSParameterDefId);
                }
            }

        }
        catch (Exception ex)
        {
            // Any exception, including a null response, makes the whole batch count as not
            // registered.
            _logger?.LogInformation($"Register parameter definition failed because of {ex.Message}, skip them.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps the local parameter definition id and version of a registration entry to an ASR schema id for the given account.
    /// </summary>
    /// <param name="accountId">The account id; dashes are removed in the resulting schema id.</param>
    /// <param name="parameterRegistrationInfo">The registration entry whose local parameter definition id and version are used.</param>
    private string MapLocalParameterIdAndVersionToASRSchemaId(string accountId, ParameterRegistrationInfo parameterRegistrationInfo)
    {
        var aecdsGuid = accountId.Replace("-", "");
        return $"parameters.{aecdsGuid}:{parameterRegistrationInfo.LocalParameterDef.LocalParameterDefId}-{parameterRegistrationInfo.LocalParameterDef.Version}";
    }

    /// <summary>
    /// An empty or null source yields no chunks before the size is checked; otherwise a
    /// non-positive size throws. For 600 items and size 250 the chunks hold 250, 250 and 100.
    /// </summary>
    private List<List<T>> BreakListIntoChunks<T>(List<T> source, int chunkSize = 50)
    {
        if (source == null || source.Count == 0)
            return new List<List<T>>();

        if (chunkSize <= 0)
            throw new ArgumentException("Chunk size must be greater than 0.", nameof(chunkSize));

        var chunks = new List<List<T>>();

        for (int i = 0; i < source.Count; i += chunkSize)
        {
            chunks.Add(source.GetRange(i, Math.Min(chunkSize, source.Count - i)));
        }
        return chunks;
    }

    // for V2 schema there could be some null values caused by overriden custom property schema for some wierd legacy schema definition.
    // e.g.
    //{"configurable":[{"id":"data","typeid":"autodesk.parameter:parameter.bool-2.0.0"}]}
    // Add special handling to fix the broken JSON. Use a more robustified way to override registered schema
    protected string? ReconcilelRawSchemaToASR(string rawSchema, string revitLocalParamTypeId, string apsParameterDefId)
    {
        // Types are detected before the rewrite below, because the rewrite replaces these markers
        // with the generic parameter type.
        bool isBooleanSchemaType = rawSchema.Contains("\"autodesk.parameter:parameter.bool-2.0.0\"");
        bool isStringSchemaType = rawSchema.Contains("\"autodesk.parameter:parameter.string-3.0.0\"");
        bool isInt64SchemaType = rawSchema.Contains("\"autodesk.parameter:parameter.int64-3.0.0\"");

        // The local Revit type id becomes the APS definition id, and the specific parameter base
        // types are all folded to the generic parameter-3.0.0 type.
        var overridenSchema = rawSchema.Replace(revitLocalParamTypeId, apsParameterDefId)
            .Replace("\"autodesk.parameter:parameter.measurable-3.0.0\"", "\"autodesk.parameter:parameter-3.0.0\"")
            .Replace("\"autodesk.parameter:parameter.string-3.0.0\"", "\"autodesk.parameter:parameter-3.0.0\"")
            .Replace("\"autodesk.parameter:parameter.bool-2.0.0\"", "\"autodesk.parameter:parameter-3.0.0\"")
            .Replace("\"autodesk.parameter:parameter.int64-3.0.0\"", "\"autodesk.parameter:parameter-3.0.0\"");

        // Schemas that already declare properties are returned as rewritten; only those without
        // get a data property added.
        if (!overridenSchema.Contains("\"properties\"")) // data schema under asr/property_schema.json
        {
            // Search for a definition with "id": "spec" and grab its typeid
            // Match pattern like: "id": "spec", ... "typeid": "{value}"
            var m = Regex.Match(
                    overridenSchema,
                    "\"id\"\\s*:\\s*\"spec\"\\s*,[\\s\\S]*?\"typeid\"\\s*:\\s*\"([^\"]+)\"",
                    RegexOptions.IgnoreCase);

            if (m.Success)
            {
                var originalTypeId = m.Groups[1].Value;
                var overriddenTypeId = TypeIdVersionManager.MakeV2CustomParameterTypeId(originalTypeId);
                // With no V2 form the original spec type is kept so the data property still has a
                // type.
                if (overriddenTypeId == null)
                {
                    _logger?.LogError($"Cannot override {originalTypeId} in {rawSchema}, keep using original value, may cause null value in payload.");
                    // will we cause any problem in downstream process? Keep output.
                    overriddenTypeId = originalTypeId;
                }

                if (overriddenTypeId != originalTypeId)
                {
                    overridenSchema = overridenSchema.Replace(originalTypeId, overriddenTypeId);
                }

                string propertyToAdd = $"\"properties\": [{{\"id\": \"data\", \"typeid\": \"{overriddenTypeId}\"}}],";
                // Inserting at index 1 places the property right after the opening brace, assuming
                // the schema text starts with '{', and leaves the existing spec entry untouched.
                overridenSchema = overridenSchema.Insert(1, propertyToAdd); // Avoid replacing the first occurence for specID            
                _logger?.LogDebug("add property:" + overridenSchema);
            }
            else
            {
                // Without a spec entry the data type is inferred from the base type detected
                // before the rewrite; other types get no data property.
                if (isBooleanSchemaType)
                {
                    // SHOULD BE ALIGNED WITH RVTASLDK
                    string propertyToAdd = "\"properties\": [{\"id\": \"data\", \"typeid\": \"autodesk.spec:spec.bool-2.0.0\"}],";
                    overridenSchema = overridenSchema.Insert(1, propertyToAdd); // Avoid replacing the first occurence for specID            
                }
                else if (isStringSchemaType)
                {
                    string propertyToAdd = "\"properties\": [{\"id\": \"data\", \"typeid\": \"autodesk.spec:spec.string-3.0.0\"}],";
                    overridenSchema = overridenSchema.Insert(1, propertyToAdd);
                }
                else if (isInt64SchemaType)
                {
                    string propertyToAdd = "\"properties\": [{\"id\": \"data\", \"typeid\": \"autodesk.spec:spec.int64-3.0.0\"}],";
                    overridenSchema = overridenSchema.Insert(1, propertyToAdd);
                }
                _logger?.LogDebug("add property(no spec):" + overridenSchema);
            }
        }
        return overridenSchema;
    }
}
