/*
 * Caches two string lookups for each account id: Revit type id to ASR type id, and ASR type id to
 * schema JSON. Each lookup is two-level, with an outer map keyed by account and an inner map keyed
 * by type id, so the same type id can resolve differently per account. The add methods create the
 * inner map on first use and replace existing values.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.AECDMTransmitter
{
    internal class ParameterSchemaCache
    {
        // Dictionary to cache Revit TypeId to ASR TypeId mapping
        // Key: Revit TypeId
        // Value: ASR TypeId
        private readonly Dictionary<string, Dictionary<string, string>> _revitToAsrMappings = new Dictionary<string, Dictionary<string, string>>();

        // Dictionary to cache ASR TypeId to Schema mapping
        // Key: ASR TypeId
        // Value: Schema JSON string
        private readonly Dictionary<string, Dictionary<string, string>> _asrTypeIdToSchema = new Dictionary<string, Dictionary<string, string>>();

        public bool TryGetASRTypeIdByRevitTypeId(string accountId, string revitTypeId, out string asrTypeId)
        {
            // Needed because the && may skip the inner TryGetValue when the account is unknown,
            // which would leave the out parameter unassigned.
            asrTypeId = null;
            return _revitToAsrMappings.TryGetValue(accountId, out var revitToAsrMapping) && revitToAsrMapping.TryGetValue(revitTypeId, out asrTypeId);
        }

        public bool TryGetSchemaByASRTypeId(string accountId, string asrTypeId, out string schemaJson)
        {
            schemaJson = null;
            return _asrTypeIdToSchema.TryGetValue(accountId, out var schemaMapping) && schemaMapping.TryGetValue(asrTypeId, out schemaJson);
        }

        public void AddMapping(string accountId, string revitTypeId, string asrTypeId)
        {
            if (!_revitToAsrMappings.TryGetValue(accountId, out var revitToAsrMapping))
            {
                revitToAsrMapping = new Dictionary<string, string>();
                _revitToAsrMappings[accountId] = revitToAsrMapping;
            }
            // Indexer assignment replaces an earlier mapping for the same Revit type id instead of
            // throwing as Add would.
            revitToAsrMapping[revitTypeId] = asrTypeId;
        }

        public void AddSchema(string accountId, string asrTypeId, string schemaJson)
        {
            if (!_asrTypeIdToSchema.TryGetValue(accountId, out var schemaMapping))
            {
                schemaMapping = new Dictionary<string, string>();
                _asrTypeIdToSchema[accountId] = schemaMapping;
            }
            // Same rule here: a repeated ASR type id keeps only the latest schema JSON.
            schemaMapping[asrTypeId] = schemaJson;
        }
    }

}
