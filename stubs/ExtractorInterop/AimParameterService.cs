// Stand-in for the model data service's interop library: AimParameterService, the parameter service of a hub, held in memory: registered parameters by collection.
using System.Collections.Generic;

namespace RevitExtractor.Interop
{
    public class AimParameterService
    {
        private readonly Dictionary<string, Dictionary<string, string>> m_collections = new Dictionary<string, Dictionary<string, string>>();

        public Dictionary<string, string> GroupBindings { get; } = new Dictionary<string, string>();

        public Dictionary<string, string> CategoryBindings { get; } = new Dictionary<string, string>();

        /// <summary>Old parameter id to registered type id, for the collection.</summary>
        public Dictionary<string, string> GetParameters(string collectionId, string modelId) =>
            new Dictionary<string, string>(Collection(collectionId));

        public void PreloadGroupBindings(IEnumerable<string> groupTypeIds)
        {
            foreach (string id in groupTypeIds)
                GroupBindings[id] = "group." + id;
        }

        public void PreloadCategoryBindings(IEnumerable<string> categoryTypeIds)
        {
            foreach (string id in categoryTypeIds)
                CategoryBindings[id] = "category." + id;
        }

        /// <summary>Registers the definitions not yet in the collection; gives their new type ids.</summary>
        public Dictionary<string, string> RegisterParameters(string collectionId, List<AimParameterDefinition> definitions, string modelId,
            out int countRegistered, out int countDuplicated, out int countError)
        {
            Dictionary<string, string> collection = Collection(collectionId);
            var result = new Dictionary<string, string>();
            countRegistered = countDuplicated = countError = 0;
            foreach (AimParameterDefinition definition in definitions)
            {
                if (collection.ContainsKey(definition.Id)) { countDuplicated++; continue; }
                if (string.IsNullOrEmpty(definition.Name) || string.IsNullOrEmpty(definition.SpecTypeId)) { countError++; result[definition.Id] = null; continue; }
                result[definition.Id] = collection[definition.Id] = "parameters." + collectionId + ":" + definition.Id + "-1.0.0";
                countRegistered++;
            }
            return result;
        }

        private Dictionary<string, string> Collection(string collectionId)
        {
            if (!m_collections.TryGetValue(collectionId, out var collection))
                m_collections[collectionId] = collection = new Dictionary<string, string>();
            return collection;
        }
    }
}
