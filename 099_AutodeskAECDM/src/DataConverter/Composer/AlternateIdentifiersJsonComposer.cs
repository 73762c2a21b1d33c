/*
 * Turns an alternate-identifiers component into JSON, but only when its "identifiers" map holds at
 * least one key. A null component, a missing map or an empty map yields null instead of JSON.
 */
using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.DataConverter.Composer
{
    internal class AlternateIdentifiersJsonComposer : JsonComponentComposer
    {
        public override JToken Compose(ComplexSingleBase alternativeIdsComponent, ComponentProvider.Abstractions.IBinaryDataStore binaryStore)
        {
            if (alternativeIdsComponent is null)
            {
                return null;
            }

            var complexMapBase = alternativeIdsComponent.GetProperty("identifiers") as ComplexMapBase;

            if (complexMapBase is null || complexMapBase.GetKeys().Count == 0)
            {
                return null;
            }

            // The whole component is serialized, not just the identifiers map.
            return ComponentSerializer.Serialize(alternativeIdsComponent, binaryStore);
        }
    }
}
