/*
 * Serializes a complex map into a JSON object keyed by the map's keys, sending each non-null
 * element through a single-value serializer. The object is then wrapped in $typeid and $value
 * fields unless this serializer's own scope is None.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ApsJsonSerializer;

public class ComplexMapSerializer : ComplexValueSerializer
{
    public ComplexMapSerializer(InfoObjectScope infoObjectScope, IBinaryDataStore binaryStore) : base(infoObjectScope,
        binaryStore)
    {
    }

    public override JToken Serialize(IValue value)
    {
        if (value is not ComplexMapBase complexMap)
            throw new ArgumentException($"Invalid input value: {value.GetType()}");

        var containerTypeInfo = complexMap.GetTypeInfo();
        var result = new JObject();

        foreach (var key in complexMap.GetKeys())
        {
            var element = complexMap.GetElement(key);
            if (element == null) continue; // Skip null elements

            var objectScope = DetermineInformationObjectScope(containerTypeInfo, element);


            IAECDMSerializer complexSingleSerializer = new ComplexSingleSerializer(objectScope, BinaryStore);

            result.Add(key, complexSingleSerializer.Serialize(element));
        }

        if (_infoObjectScope != InfoObjectScope.None)
        {
            // The typeid reads map<first container typeid>, or map<the map's own typeid> when the
            // type info is null or lists no typeids. In Collection scope an empty map yields a
            // null $value, while Single scope keeps {}.
            return new JObject
            {
                ["$typeid"] = $"map<{(complexMap.GetTypeInfo()?.Typeids.Count > 0 ? complexMap.GetTypeInfo()!.Typeids[0] : complexMap.GetTypeid())}>",
                ["$value"] = result.Count == 0 && _infoObjectScope == InfoObjectScope.Collection ? null : result
            };
        }

        return result;
    }
}
