using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// The categories of a cloud model view's objects, by model version and view: read once from
    /// the derivative service and kept in memory.
    /// </summary>
    public class ModelViewObjects
    {
        private readonly Dictionary<string, Dictionary<string, string>> _categoriesByView = new Dictionary<string, Dictionary<string, string>>();

        private static string Key(string projectId, string region, string itemId, string version, string viewName) =>
            string.Join("|", projectId, region, itemId, version, viewName);

        /// <summary>
        /// The categories used in the model view; an empty set when the derivative service gives no
        /// object properties for it.
        /// </summary>
        public async Task<HashSet<string>> GetOrCacheAllObjectCategories(string projectId, string region, string itemId, string versionUrn, string version, string viewName)
        {
            string key = Key(projectId, region, itemId, version, viewName);
            Dictionary<string, string> categories;
            lock (_categoriesByView)
            {
                if (_categoriesByView.TryGetValue(key, out categories))
                    return new HashSet<string>(categories.Values);
            }
            categories = await LoadCategories(region, versionUrn, viewName);
            if (categories == null)
                return new HashSet<string>();
            lock (_categoriesByView)
                _categoriesByView[key] = categories;
            return new HashSet<string>(categories.Values);
        }

        /// <summary>
        /// Reads the view's object categories (a JSON object of external id to category) from the
        /// derivative service; null when the service gives none.
        /// </summary>
        private static async Task<Dictionary<string, string>> LoadCategories(string region, string versionUrn, string viewName)
        {
            try
            {
                var gateway = LightboxCore.Engine.ForgeGateway;
                if (gateway == null || string.IsNullOrEmpty(versionUrn))
                    return null;
                using (var stream = await gateway.GetDerivativeStream(versionUrn, viewName + "/objects_categories.json", region))
                using (var reader = new System.IO.StreamReader(stream))
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(await reader.ReadToEndAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The view's object tree (a JSON array of {ObjectId, ExternalId, Name, Category, Children})
        /// from the derivative service; null when the service gives none.
        /// </summary>
        public async Task<List<Tree<ModelViewObjectData>>> GetObjectHierarchy(string projectId, string region, string itemId, string version, string viewName)
        {
            try
            {
                var gateway = LightboxCore.Engine.ForgeGateway;
                if (gateway == null)
                    return null;
                using (var stream = await gateway.GetDerivativeStream(itemId + "?version=" + version, viewName + "/objects_tree.json", region))
                using (var reader = new System.IO.StreamReader(stream))
                {
                    var roots = Newtonsoft.Json.Linq.JArray.Parse(await reader.ReadToEndAsync());
                    return roots.Select(r => { var tree = new Tree<ModelViewObjectData>(r.ToObject<ModelViewObjectData>()); AddChildren(tree, r); return tree; }).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void AddChildren(TreeNode<ModelViewObjectData> node, Newtonsoft.Json.Linq.JToken json)
        {
            foreach (var child in json["Children"] ?? new Newtonsoft.Json.Linq.JArray())
                AddChildren(node.AddChild(child.ToObject<ModelViewObjectData>()), child);
        }

        /// <summary>The external ids of the view's objects in the category; null when the view is not cached.</summary>
        public HashSet<string> GetObjectExternalIdsInCategoryFromCache(string projectId, string region, string itemId, string version, string viewName, string category)
        {
            lock (_categoriesByView)
            {
                if (!_categoriesByView.TryGetValue(Key(projectId, region, itemId, version, viewName), out var categories))
                    return null;
                return new HashSet<string>(categories.Where(c => string.Equals(c.Value, category, StringComparison.Ordinal)).Select(c => c.Key));
            }
        }

        /// <summary>The cached category of the object; empty when unknown.</summary>
        public string GetObjectCategory(string projectId, string region, string itemId, string version, string viewName, string externalId)
        {
            lock (_categoriesByView)
            {
                if (externalId != null && _categoriesByView.TryGetValue(Key(projectId, region, itemId, version, viewName), out var categories)
                    && categories.TryGetValue(externalId, out string category))
                    return category;
                return string.Empty;
            }
        }
    }
}
