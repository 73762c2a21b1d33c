/*
 * Turns a complex array into a JSON array by handing each non-null element to a new single-value
 * serializer. That serializer's typeid wrapping is chosen from the array's type info and the
 * element's own type.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ApsJsonSerializer;

public class ComplexArraySerializer : ComplexValueSerializer
{
    public ComplexArraySerializer(InfoObjectScope infoObjectScope, IBinaryDataStore binaryStore) : base(
        infoObjectScope, binaryStore)
    {
    }

    public override JToken Serialize(IValue value)
    {
        if (value is not ComplexArrayBase complexArray)
            throw new ArgumentException($"Invalid input value: {value.GetType()}");

        var result = new JArray();
        var containerTypeInfo = complexArray.GetTypeInfo();
        var length = complexArray.GetLength();

        for (var i = 0; i < length; i++)
        {
            var element = complexArray.GetElement(i);
            // Skipped elements leave no placeholder, so an array [a, null, b] serializes to two
            // items and the indexes after the gap shift down by one.
            if (element == null) continue; // Skip null elements

            var objectScope = DetermineInformationObjectScope(containerTypeInfo, element);


            IAECDMSerializer complexSingleSerializer = new ComplexSingleSerializer(objectScope, BinaryStore);

            result.Add(complexSingleSerializer.Serialize(element));
        }

        return result;
    }
}
