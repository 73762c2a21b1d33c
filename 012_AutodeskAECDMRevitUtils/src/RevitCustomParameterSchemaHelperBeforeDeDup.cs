/*
 * Turns visible Revit parameter definitions into queued registration entries, then links each
 * remote parameter definition back to its local one once it has been created. TryAddParamDef
 * checks a definition, rewrites its data type id through TypeIdVersionManager, derives a key from
 * the schema type id, and stores the entry in the caller's toRegisterParamDefs dictionary.
 * UpdateParameterUtilMapping later takes a created definition id, looks up the same key in that
 * dictionary, and on success records the schema in the repository and the type id mapping in the
 * parameter utility. Entries must therefore be added before the mapping step can find them.
 */
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Schema.SchemaRepository;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.Revit.Utils
{
    /// <summary>
    /// This class contains the methods to handle to process the raw json string to construct parameterUtil mapping and registration info
    /// </summary>
    [Obsolete("Do NOT use. Only remains to support de-dup rollout.")]
    public class RevitCustomParameterSchemaHelperBeforeDeDup: RevitCustomParameterSchemaHelper
    {
        public RevitCustomParameterSchemaHelperBeforeDeDup(ILogger<RevitCustomParameterSchemaHelperBeforeDeDup> logger): base(logger)
        {
            
        }

      /// <inheritdoc/>
      public override bool TryAddParamDef(IInternalDefinitionProxy paramDef, IParameterUtilProxy parameterUtil, HashSet<APSParameterDefFailure> failedSchemas,
            HashSet<RevitCustomParameterSchema> customRepo, Dictionary<string, ParameterRegistrationInfo> toRegisterParamDefs,
            string accountId)
        {
            // A null definition or an empty account id returns false without logging; accountId is
            // not used after this check.
            if (paramDef == null || string.IsNullOrEmpty(accountId))
            {
                return false;
            }

            if (!paramDef.IsVisible())
            {
                return false;
            }

            var schema = parameterUtil.GetParameterSchema(paramDef);
            // The schema, spec id and type id must all be present, because the type id supplies
            // both the key and the version below.
            if (schema == null || schema.ParameterSpecId == null || schema.TypeId == null)
            {
                _logger.LogWarning($"Parameter id: {paramDef.GetId()} has no schema or specId or typeId, skip it.");
                return false;
            }

            var typeId = schema.TypeId;

            if (!schema.IsSharedParameter() && !schema.IsLocalParameter())
            {
                _logger.LogError($"Schema typeid: {typeId} has unknown type, skip it.");
                return false;
            }

            if (ContainsProhibitedCharacters(schema.ParameterName))
            {
                _logger.LogWarning($"Parameter Schema {typeId} contains prohibited characters in Parameter Name: '{schema.ParameterName}'. Skipping parameter.");
                return false;
            }

            var dataTypeId = paramDef.GetDataTypeId();
            // Category ids go to the category converter and all other ids to the custom id
            // converter; both return null when the id has no '-', and the next check rejects that.
            var typeIDOverride = TypeIdVersionManager.IsCategoryTypeId(dataTypeId) ?
                                 TypeIdVersionManager.MakeForgeCategoryTypeId(dataTypeId) :
                                 TypeIdVersionManager.MakeV2CustomParameterTypeId(dataTypeId);
            if (string.IsNullOrEmpty(typeIDOverride))
            {
                _logger.LogDebug("Parameter override error: " + dataTypeId + " -> " + typeIDOverride);
                return false;
            }

            // The raw JSON is rewritten only when the override differs, replacing every occurrence
            // of the old data type id; CRLF pairs are then stripped.
            var jsonString = dataTypeId == typeIDOverride ? schema.ParameterRawJsonString : schema.ParameterRawJsonString.Replace(dataTypeId, typeIDOverride);
            jsonString = jsonString.Replace("\r\n", "");

            // Key example: a local schema with type id "a:b12-3" splits at ':' to the tail
            // "b12-3", keeps "b12" and becomes "lpb12"; an id with no ':' is used whole. The
            // version is the text after the last '-', here "3".
            var pUuidHeader = schema.IsLocalParameter() ? "lp" : "sp";
            var typeIdArr = typeId.Split(':');
            var pUuidTailWithVersion = typeIdArr.Length > 1 ? typeIdArr[1] : typeIdArr[0];
            var pUuidTail = pUuidTailWithVersion.Split('-')[0];
            var paramUuid = pUuidHeader + pUuidTail;

            var currentVersionStr = typeId.Split('-').Last();
            var isReadOnly = schema.ParameterIsReadOnly;

            // Skip failed schemas
            if (failedSchemas.Any(s => s.Id == paramUuid) || 
                (customRepo != null && customRepo.Any(c => c.TypeId.Contains(schema.ParameterUniqueId))) ||
                toRegisterParamDefs.ContainsKey(paramUuid))
                return false;
            // Reaching this line means the key has not failed, is not already queued, and no
            // existing custom schema type id contains this unique id, so the first definition with
            // a given key wins. The entry keeps the rewritten JSON, the original type id, and a
            // local definition that carries the override id and version.
            toRegisterParamDefs[paramUuid] = new ParameterRegistrationInfo(jsonString, typeId, new LocalParameterDef(paramUuid, schema.ParameterName, typeIDOverride, isReadOnly)
            {
                Version = currentVersionStr
            });

            return true;
        }

        /// <inheritdoc/>
        protected override bool UpdateParameterUtilMapping(IParameterUtilProxy parameterUtil,ISchemaRepository schemaRepo, IDictionary<string, ParameterRegistrationInfo> toRegisterParamDefs,
            string apsParameterDefId)
        {
            // The created id is reduced to the same key that TryAddParamDef used, so only
            // definitions queued there can match; an id with no match returns false.
            var createdParamUuid = RevitCustomParameterSchema.ExtractParameterUuId(apsParameterDefId);
            if (toRegisterParamDefs.TryGetValue(createdParamUuid, out var registerInfo) )
            {
                var typeIdInRevit = registerInfo.RevitLocalParamTypeId;
                // An empty reconciled type id also returns false and leaves both the repository
                // and the mapping unchanged.
                var typeId = ReconcilelRawSchemaToASR(registerInfo.SchemaRawJsonString, typeIdInRevit, apsParameterDefId);
                if (!string.IsNullOrEmpty(typeId))
                {
                    schemaRepo.CustomSchemaRepo.Add(new RevitCustomParameterSchema(apsParameterDefId, typeId));
                    // The mapping is keyed by the original Revit type id, so a later definition
                    // with the same id overwrites this one.
                    parameterUtil.TypeIdInRevitToASRTypeId[typeIdInRevit] = apsParameterDefId;
                    return true;
                }
            }
            return false;
        }
    }
}
