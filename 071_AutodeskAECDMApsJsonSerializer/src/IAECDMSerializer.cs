/*
 * Shared contract that lets container serializers call any child serializer the same way.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ApsJsonSerializer;

public interface IAECDMSerializer
{
    public JToken Serialize(IValue value);
}
