/*
 * In-memory store of related model props keyed by model URN, using the default case-sensitive
 * string comparison.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    /// <summary>
    /// Simple dictionary based implementation of related data cache.
    /// </summary>
    public class RelatedDataCache : IRelatedDataCache
    {
        private readonly IDictionary<string, RelatedModelProps> _associatedModelCache = new Dictionary<string, RelatedModelProps>();

        public RelatedModelProps? GetAssociatedModel(string modelUrn)
        {
            _associatedModelCache.TryGetValue(modelUrn, out var result);
            return result;
        }

        public void SetAssociatedModel(string modelUrn, RelatedModelProps? associatedModel)
        {
            // Passing null removes an existing entry; any non-null value adds or replaces the
            // entry for that URN.
            if (associatedModel == null && _associatedModelCache.ContainsKey(modelUrn))
            {
                _associatedModelCache.Remove(modelUrn);
            }
            else
            {
                _associatedModelCache[modelUrn] = associatedModel;
            }
        }

        /// <summary>
        /// A null list does nothing; null items and items without a model URN are skipped, and a
        /// later item with the same URN replaces an earlier one.
        /// </summary>
        public void SetAssociatedModels(IList<RelatedModelProps>? associatedModels)
        {
            if (associatedModels != null)
            {
                foreach (var associatedModel in associatedModels)
                {
                    if (!string.IsNullOrWhiteSpace(associatedModel?.PermanentId?.ModelUrn))
                    {
                        SetAssociatedModel(associatedModel.PermanentId.ModelUrn, associatedModel);
                    }
                }
            }
        }
    }
}
