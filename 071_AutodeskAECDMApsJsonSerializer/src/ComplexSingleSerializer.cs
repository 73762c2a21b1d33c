/*
 * Writes one complex value as a JSON object with one field per property, picking a serializer from
 * each property's runtime kind. For binary references it also stores the bytes and records the
 * returned reference. Nested complex values get their scope from DetermineInformationObjectScope
 * with no container info, so only polymorphic ones carry a typeid. The finished object is returned
 * bare in None scope and wrapped with the value's typeid otherwise.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ApsJsonSerializer;

public class ComplexSingleSerializer : ComplexValueSerializer
{
    public ComplexSingleSerializer(InfoObjectScope infoObjectScope, IBinaryDataStore binaryStore) : base(
        infoObjectScope, binaryStore)
    {
    }

    public override JToken Serialize(IValue value)
    {
        if (value is not ComplexSingleBase complexSingleBase)
            throw new ArgumentException(
                $"Invalid input value: {value.GetType()}"
            );


        var result = new JObject();

        // write properties
        foreach (var key in complexSingleBase.GetPropertyKeys())
        {
            var element = complexSingleBase.GetProperty(key);

            // by element type
            IAECDMSerializer? serializer = null;

            // These are separate if blocks, so a later match overwrites an earlier choice and the
            // last matching complex kind wins over any primitive match.
            if (element is PrimitiveArrayBase)
            {
                serializer = new PrimitiveArraySerializer();
            }
            else if (element is PrimitiveMapBase)
            {
                serializer = new PrimitiveMapSerializer();
            }
            else if (element is IPrimitiveValue)
            {
                serializer = new PrimitiveSerializer();
            }

            if (element is ComplexSingleBase)
            {
                var singleBase = element as ComplexSingleBase;
                // Nested properties have no container type info, so a polymorphic value gets Single
                // scope and a concrete one gets None.
                serializer = new ComplexSingleSerializer(DetermineInformationObjectScope(null, singleBase),
                    BinaryStore);
            }

            if (element is ComplexMapBase)
            {
                var mapBase = element as ComplexMapBase;
                serializer =
                    new ComplexMapSerializer(DetermineInformationObjectScope(null, mapBase), BinaryStore);
            }

            if (element is ComplexArrayBase)
            {
                var arrayBase = element as ComplexArrayBase;
                serializer = new ComplexArraySerializer(DetermineInformationObjectScope(null, arrayBase), BinaryStore);
            }

            // EmptyValue properties are dropped from the output entirely, and any other kind that
            // none of the checks matched throws.
            if (element is EmptyValue) continue;
            if (serializer == null)
                throw new ArgumentNullException(nameof(serializer));

            result.Add(key, serializer.Serialize(element));
        }

        // Properties are written first, so a property key named objectId, firstByte or lastByte
        // makes the JObject.Add calls below throw on the duplicate name.
        if (value is ComplexBinaryReferenceBase bContainer)
        {
            if (BinaryStore == null)
                throw new ArgumentNullException(nameof(BinaryStore),
                    "BinaryStore cannot be null when serializing ComplexBinaryReferenceBase.");
            // The reference returned by the store supplies the id and the FirstByte and LastByte
            // values written below.
            var binRef = BinaryStore.StoreBytes(bContainer.GetBytes(), bContainer.GetAlternateHash());
            result.Add("objectId", new JObject
            {
                ["id"] = binRef.Id
            });
            result.Add("firstByte", new JValue(binRef.FirstByte));
            result.Add("lastByte", new JValue(binRef.LastByte));
        }

        if (_infoObjectScope == InfoObjectScope.None)
        {
            return result;
        }

        return new JObject
        {
            ["$typeid"] = complexSingleBase.GetTypeid(),
            ["$value"] = result.Count == 0 && _infoObjectScope == InfoObjectScope.Collection ? null : result
        };
    }
}
