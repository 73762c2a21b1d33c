/*
 * Turns a property-group component into JSON only when its "properties" map has at least one key.
 * A group left with no parameters produces null rather than an empty object, and so does a null
 * component.
 */
using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.DataConverter.Composer
{
    internal class PropertyGroupJsonComposer : JsonComponentComposer
    {
        public override JToken Compose(ComplexSingleBase propertyGroupComponent, ComponentProvider.Abstractions.IBinaryDataStore binaryStore)
        {
            if (propertyGroupComponent is null)
            {
                return null;
            }

            var complexMapBase = propertyGroupComponent.GetProperty("properties") as ComplexMapBase;

            if (complexMapBase is null || complexMapBase.GetKeys().Count == 0)
            {
                return null;
            }

            // The whole component is serialized, not only the properties map.
            return ComponentSerializer.Serialize(propertyGroupComponent, binaryStore);
        }
    }
}
