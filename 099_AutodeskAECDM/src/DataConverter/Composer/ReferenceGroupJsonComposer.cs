/*
 * Turns a reference-group component into JSON only when its "definitions" map has at least one
 * key. A null component, or a missing or empty map, gives null instead of a JSON object.
 */
using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.DataConverter.Composer
{
    internal class ReferenceGroupJsonComposer : JsonComponentComposer
    {
        public override JToken Compose(ComplexSingleBase referenceGroupComponent, ComponentProvider.Abstractions.IBinaryDataStore binaryStore)
        {
            if (referenceGroupComponent is null)
            {
                return null;
            }

            var complexMapBase = referenceGroupComponent.GetProperty("definitions") as ComplexMapBase;

            if (complexMapBase is null || complexMapBase.GetKeys().Count == 0)
            {
                return null;
            }

            // The whole component is serialized once the map is known to be non-empty.
            return ComponentSerializer.Serialize(referenceGroupComponent, binaryStore);
        }
    }
}
