using System;
using System.Collections.Generic;
using UUIDNext;

using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// An ID provider which guarantees stable outputs for the same inputs.
    /// But changing the lineage URN will change the output values.
    /// </summary>
    public class StableIdentityProvider : IIdentityProvider
    {
        #region Private members
        private readonly string _elementGroupId;
        private bool _generateElementIdMapping;
        #endregion

        /// <summary>
        /// Creates a StableIdentityProvider with the given Lineage URN.
        /// </summary>
        /// <param name="lineageUrn">A URN which provides a stable ID for this element group.</param>
        /// <param name="generateElementIdMapping">A bool to determine whether to build a mapping between the string and Revit element ids</param>
        public StableIdentityProvider(string lineageUrn, bool generateElementIdMapping = false)
        {
            // A null URN is rejected separately so callers get ArgumentNullException rather than
            // ArgumentException.
            if (lineageUrn == null)
            {
                throw new ArgumentNullException(nameof(lineageUrn));
            }

            if (string.IsNullOrEmpty(lineageUrn))
            {
                throw new ArgumentException($"Cannot create an instance of {nameof(StableIdentityProvider)} with an empty lineage URN",
                                            nameof(lineageUrn));
            }

            // The group id is a name-based UUID of the lineage URN, so the same URN always yields
            // the same id and a different URN changes every id derived from it.
            _elementGroupId = Uuid.NewNameBased(IdentityNamespaces.RevitUUIDv5Namespace, lineageUrn).ToString();
            _generateElementIdMapping = generateElementIdMapping;
        }

        #region IIdentityProvider
        /// <summary>
        /// Inherited from IIdentityProvider.
        /// </summary>
        /// <returns>A string ID.</returns>
        public string GetElementGroupId()
        {
            return _elementGroupId;
        }

        /// <summary>
        /// Inherited from IIdentityProvider.
        /// </summary>
        /// <param name="revitElementId">A Revit ElementId.</param>
        /// <returns>A string ID.</returns>
        public string GetElementId(long revitElementId)
        {
            // Element ids hash the group id with the element id, so the same element under two
            // lineage URNs gets two different ids.
            Guid uuid = Uuid.NewNameBased(IdentityNamespaces.RevitUUIDv5Namespace,
                                          $"{_elementGroupId}:{revitElementId}");

            string element_id = uuid.ToString();

            // The map is static, so entries from every provider instance built with mapping
            // enabled land in one shared dictionary; a repeated id overwrites its earlier entry.
            if (_generateElementIdMapping)
                _elementIdMap[element_id] = revitElementId.ToString();

            return element_id;
        }
        /// <summary>
        /// Returns the shared static map itself, not a copy, so callers see and can change entries
        /// added by any instance.
        /// </summary>
        public Dictionary<string, string> GetElementIdMapping()
        {
            return _elementIdMap;
        }
        static Dictionary<string, string> _elementIdMap = new Dictionary<string, string>();
        /// <summary>
        /// Inherited from IIdentityProvider.
        /// </summary>
        /// <param name="parentElementId">A Revit ElementId. The parent ElementId.</param>
        /// <param name="providerNamespace">A string used to distinguish sub-feature types.</param>
        /// <param name="customIdentifier">A string used to identify a Revit object in a component provider.</param>
        /// <returns>A string ID.</returns>
        public string GetElementId(long parentElementId, string providerNamespace, string customIdentifier)
        {
            // The provider namespace and custom identifier are part of the hashed name, so
            // sub-objects of one parent get ids distinct from each other and from the parent's own
            // id.
            Guid uuid = Uuid.NewNameBased(IdentityNamespaces.RevitUUIDv5Namespace,
                                          $"{_elementGroupId}:{providerNamespace}:{parentElementId}:{customIdentifier}");

            return uuid.ToString();
        }
        #endregion
    }
}
