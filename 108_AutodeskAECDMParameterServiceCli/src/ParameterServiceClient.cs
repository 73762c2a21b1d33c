/*
 * Wraps a generated parameters service client behind a smaller interface: bulk create and lookup
 * of parameter definitions, account activation, and creation, permission patching, existence
 * checks and deletion of parameter groups and collections. Bulk calls expand local ids into the
 * service's full id form, split them into sequential batches of at most 50, and merge each batch's
 * results into one list or response. A 207 multi-status reply arrives as a
 * ParametersV1ClientException whose body is parsed by hand into found definitions and failures.
 * Most group and collection calls turn service errors into status responses; existence checks and
 * deletes throw instead.
 */
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.ParametersV1.Generated.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.ParameterServiceClient
{
    /// <summary>
    /// Holds no state beyond the injected generated client, so one instance can serve many
    /// independent calls; every method builds its own request objects and result lists.
    /// </summary>
    internal class ParameterServiceClient : IParameterServiceClient
    {
        private readonly IParametersV1Client _parametersV1Client;

        /// <summary>
        /// The generated client is required up front, so no later method has to null-check it.
        /// </summary>
        public ParameterServiceClient(IParametersV1Client parametersV1Client)
        {
            _parametersV1Client = parametersV1Client ?? throw new ArgumentNullException(nameof(parametersV1Client));
        }

        /// <summary>
        /// Builds the id the service expects from an account and a local id. Example: account
        /// 12345678-90ab-cdef-1234-567890abcdef with local id abc gives
        /// parameters.1234567890abcdef1234567890abcdef:abc-1.0.0.
        /// </summary>
        private string MakeFullAPSParameterId(Guid accountId, string localParamId)
        {
            // Guid.ToString() uses the hyphenated 36-character form, so removing hyphens leaves
            // the 32 hex digits used inside the full id.
            var accountIdNoHyphen = accountId.ToString().Replace("-", "");
            //format is "parameters.<accout id>:<parameter id>-1.0.0"
            return $"parameters.{accountIdNoHyphen}:{localParamId}-1.0.0";
        }


        /// <summary>
        /// Looks up definitions by local id, returning only those the service reports as found.
        /// Batches run one after another and results are appended in batch order, so output follows
        /// input order batch by batch; an empty id list sends no request and returns an empty list.
        /// </summary>
        internal async Task<IList<APSParameterDef>> GetParametersAsync(Guid accountId, string groupId, string collectionId, IList<string> parameterIdList)
        {
            List<APSParameterDef> results = new List<APSParameterDef>();
            //Prepare the ids in full format
            var fullParameterIdList = parameterIdList.Select(p => MakeFullAPSParameterId(accountId, p)).ToList();
            //We can only get 50 at a time, so break to 50 maximum each
            var chunks = BreakListIntoChunks(fullParameterIdList, 50);

            try
            {
                // A batch that throws anything other than a 207 stops the loop and the exception
                // leaves this method, discarding results gathered from earlier batches.
                foreach (var chunk in chunks)
                {
                    var resultList = await GetParametersInOneBatch(accountId, groupId, collectionId, chunk).ConfigureAwait(false);
                    results.AddRange(resultList);
                }

            }
            catch (AggregateException ce)
            {
                // client.ListParametersAsync throws Aggregate Exception(which is missing important info).
                throw;
            }
            
            return results;
        }


        /// <summary>
        /// A batch can contain a maximum of 50 parameters. Caller must make sure input batch <= 50. This method will NOT check for the <= 50 condition.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="parameterIdBatch"></param>
        /// <returns></returns>
        private async Task<IList<APSParameterDef>> GetParametersInOneBatch(Guid accountId, string groupId, string collectionId, IList<string> parameterIdBatch)
        {
            // Stays empty unless the call succeeds or returns a 207 with a results array.
            List<APSParameterDef> result = new List<APSParameterDef>();
            try
            {
                // Ids travel as one comma-separated query value, e.g. three ids become "a,b,c";
                // the batch limit keeps this string bounded.
                var parameterIdsString = string.Join(",", parameterIdBatch);
                // Offset, limit and product are left unset so the ids filter alone decides which
                // definitions come back.
                var resp = await _parametersV1Client.ListParametersAsync(offset: null, limit: null, ids: parameterIdsString, accountId: accountId, groupId: groupId, collectionId: collectionId, product: null).ConfigureAwait(false);

                foreach (var param in resp.Results)
                {
                    // Only id, name, spec id and read-only flag are kept from each returned
                    // parameter.
                    result.Add(new APSParameterDef(param.Id, param.Name, param.SpecId, param.ReadOnly));
                }
            }
            catch (ParametersV1ClientException pe)
            {
                //Partial success is expected, and ListParametersAsync thrown the ParametersV1ClientException with status 207.
                if (pe.StatusCode == 207)
                {
                    // The raw body of the multi-status reply is parsed here; if parsing fails, the
                    // InvalidOperationException from the parser leaves this method.
                    var deserializedResponse = ExtractResultsFromMultiStatusResponse(pe.Response);
                    // Failures listed in the 207 body are not carried over; this lookup returns
                    // only the definitions that were found.
                    var retrievedDefinitions = deserializedResponse?.ParameterDefinitions;
                    if (retrievedDefinitions != null)
                    {
                        result.AddRange(retrievedDefinitions);
                    }
                }
                else
                {
                    // Any status other than 207 is rethrown unchanged, so callers see the original
                    // client exception with its status and body.
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Splits a list into consecutive slices without reordering. Example with 120 items and
        /// size 50: i=0 takes 50, i=50 takes 50, i=100 takes min(50, 20)=20, then i=150 ends the
        /// loop, giving 50, 50, 20.
        /// </summary>
        private List<List<string>> BreakListIntoChunks(List<string> source, int chunkSize)
        {
            // A size of zero would never advance i and a negative one would step backwards, so
            // both are rejected before looping.
            if (chunkSize <= 0)
            {
                throw new ArgumentException("Chunk size must be greater than 0.", nameof(chunkSize));
            }

            var breakingList = new List<List<string>>();

            for (int i = 0; i < source.Count; i += chunkSize)
            {
                var itemsToCopy = Math.Min(chunkSize, source.Count - i);
                // GetRange returns a new list per slice, so later changes to a slice do not affect
                // the source.
                breakingList.Add(source.GetRange(i, itemsToCopy));
            }

            return breakingList;
        }


        /// <summary>
        /// Turns the body of a 207 reply into a response holding both the definitions that
        /// succeeded and the per-item errors. Used by both lookup and creation, so the body is
        /// expected to carry a results array and an errors array.
        /// </summary>
        private static APSParameterDefResponse ExtractResultsFromMultiStatusResponse(string jsonTextFor207)
        {
            APSParameterDefResponse response = new APSParameterDefResponse();
            try
            {
                // Parsing into dynamic lets the two arrays be read without a dedicated wrapper
                // type; a body without a results or errors property skips that block rather than
                // failing.
                var parsedJsonResponse = JsonConvert.DeserializeObject<dynamic>(jsonTextFor207);
                if (parsedJsonResponse != null && parsedJsonResponse.results != null)
                {
                    //The schema for API process results have two sets: results (parameters in definition available) and errors.
                    var resultSet = parsedJsonResponse.results;
                    // Each element is turned back into JSON text and deserialized into the
                    // generated Parameter model, so that model's own JSON mapping decides how
                    // fields are read.
                    foreach (var retrievedDefinition in resultSet)
                    {
                        Parameter paramDef = JsonConvert.DeserializeObject<Parameter>(retrievedDefinition.ToString());
                        response.ParameterDefinitions.Add(new APSParameterDef(paramDef.Id, paramDef.Name, paramDef.SpecId, paramDef.ReadOnly));
                    }
                }

                // Errors are read independently of results, so a body with only errors still
                // yields failures and an empty definition list.
                if (parsedJsonResponse != null && parsedJsonResponse.errors != null)
                {
                    //The schema for API process results have two sets: results (parameters in definition available) and errors.
                    var errorSet = parsedJsonResponse.errors;
                    foreach (var errorDef in errorSet)
                    {
                        // Each error keeps its id, title, detail and code, letting callers tell
                        // which requested parameter failed and why.
                        Error deserializedDef = JsonConvert.DeserializeObject<Error>(errorDef.ToString());
                        response.Failures.Add(new APSParameterDefFailure(deserializedDef.Id, deserializedDef.Title, deserializedDef.Detail, deserializedDef.Code));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse problem, including one malformed element, fails the whole extraction;
                // the raw body is placed in the message so it can be inspected from logs.
                throw new InvalidOperationException("Failed to parse the 207 Multi-Status response. Raw response is " + jsonTextFor207, ex);
            }

            return response;
        }


        /// <summary>
        /// A batch can contain a maximum of 50 parameters. Caller must make sure input batch <= 50. This method will NOT check for the <= 50 condition.
        /// </summary> 
        /// <param name="accountId"></param>
        /// <param name="paramDefList"></param>
        /// <returns></returns>
        private async Task<APSParameterDefResponse> CreateParametersInOneBatch(Guid accountId, string groupId, string collectionId, IList<ParameterDefinitionCreationDataV2Internal> paramDefInternalList)
        {
            // Starts empty; a non-207 failure fills only Failures, while a success fills only
            // ParameterDefinitions.
            var result = new APSParameterDefResponse();
            try
            {
                // The batch is sent as one request; its size is kept at or below 50 by the caller.
                var resp = await _parametersV1Client.CreateParameters2Async(paramDefInternalList, accountId, groupId, collectionId).ConfigureAwait(false);

                if (resp != null)
                {
                    // A null Results makes the comparison null, which counts as false, so an empty
                    // or missing result set adds nothing.
                    if (resp.Results?.Count > 0)
                    {
                        result.ParameterDefinitions.AddRange(resp.Results.Select(p => new APSParameterDef(p.Id, p.Name, p.SpecId, p.ReadOnly)));
                    }
                }
            }
            catch (ParametersV1ClientException pe)
            {
                //List the parameters to be created as failure.
                // Add failure details, if the internal response has the detailed failures, add failures from there. (sample, Bad request input format 400)
                if (pe.StatusCode == 207)
                {
                    // The parsed response replaces the empty result as a whole, so both created
                    // definitions and per-item errors from the 207 body are returned.
                    result = ExtractResultsFromMultiStatusResponse(pe.Response);
                }
                else
                {
                    // Without a multi-status body there is no per-item detail, so every definition
                    // in the batch is reported as failed with the exception message and the status
                    // code as text, e.g. 400 becomes "400".
                    foreach (var creationData in paramDefInternalList)
                    {
                        //List the parameters to be created as failure.
                        result.Failures.Add(new APSParameterDefFailure(creationData.Id, "Failed to create parameter.", pe.Message, pe.StatusCode.ToString()));
                    }
                }

            }
            catch (AggregateException ce)
            {
                //List the parameters to be created as failure.
                foreach (var creationData in paramDefInternalList)
                {
                    //List the parameters to be created as failure.
                    result.Failures.Add(new APSParameterDefFailure(creationData.Id, "Failed to create parameter.", ce.InnerException.Message, ""));
                }
            }

            return result;
        }


        /// <summary>
        /// Creates definitions in batches of 50 and merges every batch's definitions and failures
        /// into one response. A failed batch is recorded and later batches still run, so partial
        /// success across batches is normal.
        /// </summary>
        public async Task<APSParameterDefResponse> CreateParameterDefinitionsAsync(string accountId, string groupId, string collectionId, IList<LocalParameterDef> localParamDefList)
        {
            APSParameterDefResponse result = new APSParameterDefResponse();

            // ToDictionary throws on a repeated LocalParameterDefId, so a list with duplicate
            // local ids fails before any request is sent.
            var idSearch = localParamDefList.ToDictionary(e => e.LocalParameterDefId, e => e);

            // Decorate the definitions.
            var allParamDefDataInternalList = new List<ParameterDefinitionCreationDataV2Internal>();
            // Each local definition is mapped one-to-one onto the service creation model, keeping
            // the local id as the id to create.
            foreach (var apsParamDef in localParamDefList)
            {
                allParamDefDataInternalList.Add(new ParameterDefinitionCreationDataV2Internal
                {
                    Id = apsParamDef.LocalParameterDefId,
                    Name = apsParamDef.Name,
                    DataTypeId = apsParamDef.DataTypeId,
                    ReadOnly = apsParamDef.IsReadOnly,
                    Version = apsParamDef.Version
                });
            }

            //Break the list into chunks of 50
            var maxBatchSize = 50; // Cannot create more than 50 at a time
            // Same slicing as BreakListIntoChunks, written for the creation model. Example: 51
            // definitions give a batch of 50 and a batch of 1.
            List<List<ParameterDefinitionCreationDataV2Internal>> breakingList = new List<List<ParameterDefinitionCreationDataV2Internal>>();

            for (int i = 0; i < allParamDefDataInternalList.Count; i += maxBatchSize)
            {
                var newParamDefBatch = new List<ParameterDefinitionCreationDataV2Internal>();
                var itemsToCopy = Math.Min(maxBatchSize, allParamDefDataInternalList.Count - i);
                newParamDefBatch.AddRange(allParamDefDataInternalList.GetRange(i, itemsToCopy));
                breakingList.Add(newParamDefBatch);
            }


            //Process
            foreach (var paramBatch in breakingList)
            {
                // The account string is parsed here, before the request of the first batch, so a
                // string that is not a GUID throws FormatException before anything is created; an
                // empty input list never reaches this line and returns an empty response.
                var response = await CreateParametersInOneBatch(new Guid(accountId), groupId, collectionId, paramBatch).ConfigureAwait(false);
                // Null checks guard the merge in case a batch response comes back without one of
                // its lists.
                if (response.ParameterDefinitions != null)
                {
                    result.ParameterDefinitions.AddRange(response.ParameterDefinitions);
                }
                if (response.Failures != null)
                {
                    result.Failures.AddRange(response.Failures);
                }
            }

            return result;
        }

        /// <summary>
        /// Registers the account with the parameter service and gives one service id every
        /// permission. Every outcome, including exceptions, is returned as a success flag plus
        /// message rather than thrown.
        /// </summary>
        public async Task<APSActiveServiceResponse> ActiveParameterServiceAsync(string accountId, string tenantId, string serviceId, CancellationToken cancellationToken)
        {
            // All three ids are required; a missing one returns a failure without calling the
            // service.
            if (string.IsNullOrEmpty(accountId) || string.IsNullOrEmpty(tenantId) || string.IsNullOrEmpty(serviceId))
            {
                return new APSActiveServiceResponse(false, $"Missing required input for active parameter service. Account id:{accountId}, Tenant id: {tenantId}, Service id: {serviceId}");
            }

            // The service holds the account id without hyphens, and the reply is compared against
            // this stripped form below.
            var accId = accountId.Replace("-", "");

            // The same single service id is placed in the write, read, admin and delete lists.
            var accountCreationData = new AccountCreationDataV2
            {
                AccountId = accId,
                TenantId = tenantId,
                Permissions = new Permissions()
                {
                    Write = new Write()
                    {
                        Services = new List<string>() { serviceId }
                    },
                    Read = new Read()
                    {
                        Services = new List<string>() { serviceId }
                    },
                    Admin = new Admin()
                    {
                        Services = new List<string>() { serviceId }
                    },
                    Delete = new Delete()
                    {
                        Services = new List<string>() { serviceId }
                    },
                }
            };

            try
            {
                var resp = await _parametersV1Client.CreateAccountsAsync(accountCreationData, cancellationToken).ConfigureAwait(false);
                // Activation only counts when the reply echoes the same stripped account id and
                // tenant id; a null reply or a mismatch is reported as failure.
                if (resp == null || resp.Account == null || resp.Account.Id != accId || resp.Account.TenantId != tenantId)
                {
                    return new APSActiveServiceResponse(false, $"Account with id " + accountId + " activation failed!");
                }

            }
            catch (ParametersV1ClientException e)
            {
                // Status code, raw body and exception text go into the message, since no exception
                // leaves this method.
                return new APSActiveServiceResponse(false, $"Account with id {accountId} activation failed. Status code:{e.StatusCode}. Response: {e.Response}. Exception: {e}");
            }
            catch (Exception e)
            {
                // This catch also turns cancellation into a failure response instead of letting it
                // propagate.
                return new APSActiveServiceResponse(false, $"Account with id {accountId} activation failed. Exception: {e}");
            }
            return new APSActiveServiceResponse(true, $"Account with id " + accountId + " activated successfully.");
        }

        /// <summary>
        /// Creates a group and reports Created, Conflict or Failed instead of throwing.
        /// </summary>
        public async Task<APSCreationResponse> CreateParameterGroupAsync(Guid accountId, string groupId, CancellationToken cancellationToken)
        {
            // The account is a Guid and cannot be empty text, so only the group id is checked.
            if (string.IsNullOrEmpty(groupId))
            {
                return new APSCreationResponse(APSCreationStatus.Failed, $"Missing required input for create parameter group.");
            }

            var groupCreationData = new GroupCreationData
            {
                GroupId = groupId
            };

            try
            {
                var resp = await _parametersV1Client.CreateGroupAsync(groupCreationData, accountId, cancellationToken).ConfigureAwait(false);

                // A reply whose group id differs from the requested one is treated as failure,
                // with the actual id in the message.
                if (resp == null || resp.GroupId != groupId)
                {
                    return new APSCreationResponse(APSCreationStatus.Failed, $"Parameter group id mismatched. Expect id {groupId}, Actual id " + resp?.GroupId);
                }
            }
            catch (ParametersV1ClientException e)
            {
                // A 409 means the group already exists and is reported as Conflict, so callers can
                // treat it apart from a real failure.
                if (e.StatusCode == 409)
                {
                    return new APSCreationResponse(APSCreationStatus.Conflict, $"Parameter group " + groupId + " already exists.");
                }
                return new APSCreationResponse(APSCreationStatus.Failed, $"Create parameter group failed.Status code:{e.StatusCode}. Response: {e.Response}. Exception: {e}");
            }
            catch (Exception e)
            {
                return new APSCreationResponse(APSCreationStatus.Failed, $"Create parameter group failed. Exception: {e}");
            }
            return new APSCreationResponse(APSCreationStatus.Created, $"Parameter group with id {groupId} created successfully.");
        }

        /// <summary>
        /// Grants a user group read and write on a parameter group and gives one service all four
        /// permissions, then checks that the reply reflects every grant.
        /// </summary>
        public async Task<APSPatchPermissionResponse> PatchParameterGroupPermissionsAsync(Guid accountId, string groupId, string userGroupId, string serviceId, CancellationToken cancellationToken)
        {
            // Group and user group ids are required; a missing one returns a failure without
            // calling the service.
            if (string.IsNullOrEmpty(groupId) || string.IsNullOrEmpty(userGroupId))
            {
                return new APSPatchPermissionResponse(false, $"Missing required input for patch parameter group permission. Group id: {groupId}, User group id {userGroupId}");
            }

            // The user group is added only to write and read; admin and delete list only the
            // service.
            var allPermission = new Permissions()
            {
                Write = new Write()
                {
                    Groups = new List<string>() { userGroupId },
                    Services = new List<string>() { serviceId }
                },
                Read = new Read()
                {
                    Groups = new List<string>() { userGroupId },
                    Services = new List<string>() { serviceId }
                },
                Admin = new Admin()
                {
                    Services = new List<string>() { serviceId }
                },
                Delete = new Delete()
                {
                    Services = new List<string>() { serviceId }
                },
            };

            try
            {
                // Replace is left unset, so the request sends only these permissions and leaves
                // its merge behavior to the service.
                var resp = await _parametersV1Client.PatchGroupAsync(allPermission, replace: null, accountId: accountId, groupId: groupId, cancellationToken: cancellationToken).ConfigureAwait(false);

                // Each check ends in != true so a null anywhere in a chain counts as missing. The
                // group id is compared first, so a null reply fails there and the Permissions
                // lookups are skipped; then both user group lists and all four service lists must
                // contain their ids.
                if (resp?.Id != groupId || resp.Permissions?.Write?.Groups?.Contains(userGroupId) != true || resp.Permissions?.Read?.Groups?.Contains(userGroupId) != true
                    || resp.Permissions?.Write?.Services?.Contains(serviceId) != true || resp.Permissions?.Read?.Services?.Contains(serviceId) != true
                    || resp.Permissions?.Admin?.Services?.Contains(serviceId) != true || resp.Permissions?.Delete?.Services?.Contains(serviceId) != true)
                {
                    return new APSPatchPermissionResponse(false, $"Parameter group permission patch verification failed. Group id: {groupId}, User group id {userGroupId}.");
                }
            }
            catch (ParametersV1ClientException e)
            {
                // Client errors become a failure response carrying status, body and exception
                // text.
                return new APSPatchPermissionResponse(false, $"Failed to patch parameter group permission. Group id: {groupId}, User group id {userGroupId}.Status code:{e.StatusCode}. Response: {e.Response}. Exception: {e}");

            }
            catch (Exception e)
            {
                return new APSPatchPermissionResponse(false, $"Failed to patch parameter group permission. Group id: {groupId}, User group id {userGroupId}. Exception: {e}");
            }
            return new APSPatchPermissionResponse(true, $"Succeed to patch parameter group permission. Group id: {groupId}, User group id {userGroupId}.");
        }

        /// <summary>
        /// Reports whether the group can be read. Forbidden and not found both give false, so a
        /// group the caller cannot see is treated like one that does not exist.
        /// </summary>
        public async Task<bool> IsExistingParameterGroupAsync(Guid accountId, string groupId, CancellationToken cancellationToken)
        {
            // A missing group id throws here rather than returning false, unlike the create and
            // patch methods.
            if (string.IsNullOrEmpty(groupId))
            {
                throw new ArgumentNullException(nameof(groupId));
            }

            try
            {
                // The first argument is left null, so the lookup needs only account and group ids.
                var resp = await _parametersV1Client.GetGroupAsync(null, accountId, groupId, cancellationToken).ConfigureAwait(false);
                // A reply without an id is treated as a missing group.
                if (resp?.Id != null)
                {
                    return true;
                }
                return false;
            }
            catch (ParametersV1ClientException e)
            {
                if (e.StatusCode == 403 || e.StatusCode == 404)
                {
                    return false;
                }
                // Other status codes are wrapped with the group id; exceptions that are not client
                // exceptions pass through unwrapped.
                throw new ParameterServiceClientException("Failed to get parameter group with id " + groupId + ".", e);
            }
        }

        /// <summary>
        /// Deletes a group; any failure from the service call propagates to the caller as thrown.
        /// </summary>
        public async Task DeleteParameterGroupAsync(Guid accountId, string groupId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(groupId))
            {
                throw new ArgumentNullException(nameof(groupId));
            }

            await _parametersV1Client.DeleteGroupAsync(accountId, groupId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates a collection inside a group and reports Created, Conflict or Failed instead of
        /// throwing.
        /// </summary>
        public async Task<APSCreationResponse> CreateParameterCollectionAsync(Guid accountId, string groupId, string collectionId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(groupId) || string.IsNullOrEmpty(collectionId))
            {
                return new APSCreationResponse(APSCreationStatus.Failed, "Missing required input for create parameter collection. Group id: " + groupId + ", Collection id: " + collectionId);
            }

            // The collection id doubles as its title, and every collection gets the same fixed
            // description.
            var collectionCreationData = new Body2
            {
                CollectionId = collectionId,
                Title = collectionId,
                Description = "Parameter collection for AEC Data Model."
            };

            try
            {
                var resp = await _parametersV1Client.CreateCollectionInternalAsync(body: collectionCreationData, accountId: accountId, groupId: groupId, cancellationToken).ConfigureAwait(false);

                // A reply whose collection id differs from the requested one is treated as
                // failure, with the actual id in the message.
                if (resp == null || resp.CollectionId != collectionId)
                {
                    return new APSCreationResponse(APSCreationStatus.Failed, $"Parameter collection id mismatched. Expect id {collectionId}, Actual id " + resp?.CollectionId);
                }
            }
            catch (ParametersV1ClientException e)
            {
                // A 409 means the collection already exists and is reported as Conflict.
                if (e.StatusCode == 409)
                {
                    return new APSCreationResponse(APSCreationStatus.Conflict, $"Parameter collection " + collectionId + " already exists.");
                }
                return new APSCreationResponse(APSCreationStatus.Failed, $"Create parameter collection failed. Status code:{e.StatusCode}. Response: {e.Response}. Exception: {e}");
            }
            catch (Exception e)
            {
                return new APSCreationResponse(APSCreationStatus.Failed, $"Create parameter collection failed. Exception: {e}");
            }
            return new APSCreationResponse(APSCreationStatus.Created, $"Parameter collection with id {collectionId} created successfully.");
        }

        /// <summary>
        /// Applies to a collection the same permission set used for groups: user group in read and
        /// write, service in all four lists.
        /// </summary>
        public async Task<APSPatchPermissionResponse> PatchParameterCollectionPermissionsAsync(Guid accountId, string groupId, string collectionId, string userGroupId, string serviceId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(groupId) || string.IsNullOrEmpty(collectionId) || string.IsNullOrEmpty(userGroupId))
            {
                return new APSPatchPermissionResponse(false, $"Missing required input for patch parameter collection permission. Group id: {groupId}, Collection id: {collectionId}, User group id {userGroupId}");
            }

            var allPermission = new Permissions()
            {
                Write = new Write()
                {
                    Groups = new List<string>() { userGroupId },
                    Services = new List<string>() { serviceId }
                },
                Read = new Read()
                {
                    Groups = new List<string>() { userGroupId },
                    Services = new List<string>() { serviceId }
                },
                Admin = new Admin()
                {
                    Services = new List<string>() { serviceId }
                },
                Delete = new Delete()
                {
                    Services = new List<string>() { serviceId }
                },
            };

            try
            {
                // Replace is left unset, as in the group patch, and the collection is addressed by
                // account, group and collection ids together.
                var resp = await _parametersV1Client.PatchCollectionAsync(body: allPermission, replace: null, accountId: accountId, groupId: groupId, collectionId: collectionId, cancellationToken: cancellationToken).ConfigureAwait(false);

                // Success here needs only a reply with an id; unlike the group patch, the returned
                // permission lists are not compared against the request.
                if (resp == null || resp.Id == null)
                {
                    return new APSPatchPermissionResponse(false, $"Parameter collection permission patch verification failed.. Group id: {groupId}, Collection id: {collectionId}, User group id {userGroupId}.");
                }
            }
            catch (ParametersV1ClientException e)
            {
                return new APSPatchPermissionResponse(false, $"Failed to patch parameter collection permission. Group id: {groupId}, Collection id: {collectionId}, User group id {userGroupId}.Status code:{e.StatusCode}. Response: {e.Response}. Exception: {e}");

            }
            catch (Exception e)
            {
                return new APSPatchPermissionResponse(false, $"Failed to patch parameter collection permission. Group id: {groupId}, Collection id: {collectionId}, User group id {userGroupId}. Exception: {e}");
            }
            return new APSPatchPermissionResponse(true, $"Succeed to patch parameter collection permission. Group id: {groupId}, Collection id: {collectionId}, User group id {userGroupId}.");
        }

        /// <summary>
        /// Reports whether the collection can be read, with forbidden and not found both giving
        /// false, as for groups.
        /// </summary>
        public async Task<bool> IsExistingParameterCollectionAsync(Guid accountId, string groupId, string collectionId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(groupId) || string.IsNullOrEmpty(collectionId))
            {
                throw new ArgumentNullException("Missing required input for get parameter collection.");
            }

            try
            {
                // Product is left unset so the lookup depends only on the three ids.
                var resp = await _parametersV1Client.GetCollectionAsync(accountId: accountId, groupId: groupId, collectionId: collectionId, product: null, cancellationToken: cancellationToken).ConfigureAwait(false);
                if (resp?.Id != null)
                {
                    return true;
                }
                return false;
            }
            catch (ParametersV1ClientException e)
            {
                if (e.StatusCode == 404 || e.StatusCode == 403)
                {
                    return false;
                }
                // Other status codes are wrapped in the client's own exception; other exception
                // types pass through unchanged.
                throw new ParameterServiceClientException("Failed to get parameter group.", e);
            }
        }

        /// <summary>
        /// Both group and collection ids are required before deleting; service failures propagate
        /// to the caller as thrown.
        /// </summary>
        public async Task DeleteParameterCollectionAsync(Guid accountId, string groupId, string collectionId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(groupId) || string.IsNullOrEmpty(collectionId))
            {
                throw new ArgumentNullException("Missing required input for delete parameter collection.");
            }

            await _parametersV1Client.DeleteCollectionAsync(accountId, groupId, collectionId, cancellationToken).ConfigureAwait(false);
        }
    }
}
