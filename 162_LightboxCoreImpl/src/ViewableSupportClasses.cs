/*
 * Turns Forge metadata dictionaries into typed view records and wraps the Forge items API.
 * ModelMetadata walks the nested data/metadata dictionary, builds one ModelView per dictionary
 * entry, and looks up view GUIDs by name. ItemsApiProxy copies the shared engine access token onto
 * its client before each version request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.Forge;
using Autodesk.Forge.Client;
using Autodesk.Forge.Model;
using Newtonsoft.Json;

namespace LightboxCoreImpl
{
    internal class ModelView
    {
        public string Name { get; set; } = "";
        public string Role { get; set; } = "";
        public string Guid { get; set; } = "";

        public ModelView()
        {
        }

        /// <summary>
        /// A missing key keeps the empty default, but a present non-string value becomes null
        /// through the as cast.
        /// </summary>
        public ModelView(DynamicDictionary dict)
        {
            var dictionary = dict.Dictionary;
            if (dictionary.TryGetValue("name", out var outObj))
                Name = outObj as string;
            if (dictionary.TryGetValue("role", out outObj))
                Role = outObj as string;
            if (dictionary.TryGetValue("guid", out outObj))
                Guid = outObj as string;
        }
    }

    internal class ModelMetadata
    {
        public List<ModelView> Views { get; set; } = new List<ModelView>();

        public ModelMetadata()
        {
        }

        /// <summary>
        /// Expects the shape data → metadata → entries; if either level is absent or not a
        /// dictionary, Views stays empty.
        /// </summary>
        public ModelMetadata(DynamicDictionary dict)
        {
            dict.Dictionary.TryGetValue("data", out var outObj);
            var dataDict = outObj as DynamicDictionary;
            if (dataDict != null && dataDict.Dictionary.TryGetValue("metadata", out outObj))
            {
                if (outObj is DynamicDictionary mdDict)
                    foreach (var record in mdDict.Items())
                    {
                        // Non-dictionary entries are skipped rather than turned into empty views.
                        if (!(record.Value is DynamicDictionary sdict))
                            continue;

                        var view = new ModelView(sdict);

                        Views.Add(view);
                    }
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive match and returns the first view's Guid, so later
        /// duplicates are ignored; with no match the result is the empty string.
        /// </summary>
        public string GetViewGuid(string name)
        {
            var retGuid = string.Empty;
            foreach (var view in Views)
                if (string.Equals(view.Name, name))
                {
                    retGuid = view.Guid;
                    break;
                }

            return retGuid;
        }
    }

    internal class ItemsApiProxy : IItemsApiProxy
    {
        private readonly IItemsApi _itemsApiClient;
        public ItemsApiProxy(string basePath)
        {
            _itemsApiClient = new ItemsApi(basePath);
        }
        public string GetAccessToken()
        {
            return LightboxCore.Engine.Client.ForgeAPIConfiguration.AccessToken;
        }

        public async Task<Versions> GetItemVersionsAsync(string projectId, string lineageId)
        {
            // The token is read on every call, so a token refreshed in the shared configuration is
            // used for this request.
            _itemsApiClient.Configuration.AccessToken = GetAccessToken();
            
            var response = await _itemsApiClient.GetItemVersionsAsyncWithHttpInfo(projectId, lineageId);
            // The payload is untyped here; ToObject maps it onto the SDK's Versions model.
            dynamic result = response.Data;
            return result.ToObject<Versions>();
        }
    }
}
