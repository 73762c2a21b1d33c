/*
 * Serializes any component to JSON with the shared component serializer and the given binary
 * store, without inspecting its content. Only a null component short-circuits to null.
 */
using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.DataConverter.Composer
{
    public sealed class GenericJsonComponentComposer : JsonComponentComposer
    {
        public override JToken Compose(ComplexSingleBase component, IBinaryDataStore binaryStore)
        {
            if (component is null)
            {
                return null;
            }
            
            return ComponentSerializer.Serialize(component, binaryStore);
        }
    }
}
