using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;


namespace Autodesk.AECDM.ApsJsonSerializer;

/// <summary>
/// Used for component serialization. Only serializes the inner object of a component.
/// </summary>
public class ComponentSerializer : ComplexSingleSerializer
{
    /// <summary>
    /// Collection scope means the root object is always wrapped with its type id, and an empty
    /// component becomes "$value": null.
    /// </summary>
    public ComponentSerializer(IBinaryDataStore? binaryStore) : base(InfoObjectScope.Collection, binaryStore)
    {
    }

    public static JToken Serialize(IComplexValue complexValue, IBinaryDataStore? binaryStore)
    {
        // Each call creates its own instance, so concurrent calls share no scope or store state.
        return
            new ComponentSerializer(binaryStore).Serialize(complexValue); // use an instance so the context does not get shared on multiple threads
    }
}
