using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Legacy identity provider implementation using the element ID from Revit.
    /// </summary>
    public class LegacyIdentityProvider : IIdentityProvider
    {
        private readonly string _elementGroupId;
        private bool _generateElementIdMapping;

        /// <summary>
        /// Static, so the mapping is shared by every instance and accumulates across element groups
        /// until the process ends.
        /// </summary>
        private static Dictionary<string, string> _elementIdMap = new Dictionary<string, string>();

        /// <summary>
        /// Constructs a LegacyIdentityProvider.
        /// </summary>
        /// <param name="lineageUrn">Lineage URN of the element group.</param>
		/// <param name="generateElementIdMapping">True if you want to have a GetElementIdMapping method available for the population of a externalIdsToElementUUIds.u dictionary</param>
        public LegacyIdentityProvider(string lineageUrn, bool generateElementIdMapping = false)
        {
            if (lineageUrn == null)
            {
                throw new ArgumentNullException(nameof(lineageUrn));
            }
            if (String.IsNullOrEmpty(lineageUrn))
            {
                throw new ArgumentException("Cannot create an instance of LegacyIdentityProvider with an empty lineage URN.", nameof(lineageUrn));
            }

            // The group id is the text after the last colon, or the whole URN when it has no
            // colon.
            _elementGroupId = lineageUrn.Split(':').Last();
            _generateElementIdMapping = generateElementIdMapping;

        }

        /// <summary>
        /// Element group ID.
        /// </summary>
        /// <returns></returns>
        public string GetElementGroupId()
        {
            return _elementGroupId;
        }

        /// <summary>
        /// Element ID.
        /// </summary>
        /// <param name="revitElementId">Revit element ID.</param>
        /// <returns></returns>
        public string GetElementId(long revitElementId)
        {
            // Hex Revit id after the group id: group "g1" with id 255 gives "g1_ff".
            string elementId = $"{_elementGroupId}_{revitElementId:x}"; //Created Id
            if(_generateElementIdMapping){
                // The map goes from the built id back to the decimal Revit id, so for "g1_ff" the
                // value is "255".
                _elementIdMap[elementId] = revitElementId.ToString(); //Fallback value of the Revit ElementId
            }
            return elementId;
        }

        /// <summary>
        /// Exposes the _elementIdMap to the caller. Used during traversal to generate a list to map Revit Id's to Element UUID's
        /// </summary>
        /// <returns></returns>
        public Dictionary<string,string> GetElementIdMapping(){
            return _elementIdMap;
        }

        /// <summary>
        /// Generates uuids
        /// </summary>
        /// <param name="parentElementId"></param>
        /// <param name="providerNamespace"></param>
        /// <param name="customIdentifier"></param>
        /// <returns></returns>
        public string GetElementId(long parentElementId, string providerNamespace, string customIdentifier)
        {
            // Name-based UUID: the same group, namespace, parent id and identifier always give the
            // same id across exports.
            return UUIDNext.Uuid.NewNameBased(IdentityNamespaces.RevitUUIDv5Namespace,
                $"{_elementGroupId}:{providerNamespace}:{parentElementId}:{customIdentifier}"
                ).ToString();
        }
    }
}
