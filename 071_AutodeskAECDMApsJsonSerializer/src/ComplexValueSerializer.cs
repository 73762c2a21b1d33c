using System.Diagnostics.CodeAnalysis;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ApsJsonSerializer;

/// <summary>
/// Base for the complex serializers: holds the blob store and the scope that controls type markers.
/// </summary>
public abstract class ComplexValueSerializer : IAECDMSerializer
{
    public IBinaryDataStore? BinaryStore { get; set; }
    protected InfoObjectScope _infoObjectScope;
    
    protected ComplexValueSerializer(InfoObjectScope infoObjectScope, IBinaryDataStore? binaryStore)
    {
        this.BinaryStore = binaryStore;
        this._infoObjectScope = infoObjectScope; 
    }

    /**
     *  This class is used as both as a root or a child serializer.
     *  * It should write the typeid of the value it serializes if it is a root serializer,
     *  * or if it is a child serializer with an InfoObjectScope of Single or Collection.
     * If the InfoObjectScope is None, it should not write the typeid.
     **/
    public abstract JToken Serialize(IValue value);


    /// <summary>
    /// Determines the scope of information object for serialization based on the type of the value and its container.
    /// ' @param collectionTypeInfo The property type information that describes the container for the value.
    /// ' @param value The value to be serialized.
    /// ' @returns The scope of information object for serialization.
    /// </summary>
    protected InfoObjectScope DetermineInformationObjectScope(PropertyTypeInfo? collectionTypeInfo,
        IComplexValue containedValue)
    {
        if (containedValue.GetTypeInfo().Polymorphism != PolymorphismType.Concrete) // polymorphic type
        {
            // A polymorphic value inside a container is rejected, so the array and map serializers
            // only accept concrete elements.
            if (collectionTypeInfo != null)
                throw new ArgumentException(
                    "Polymorphic collection can only contain concrete value!"); // this should not happen - because a polymorphic value is serialized with its own typeid
            return InfoObjectScope.Single;
        }

        if (collectionTypeInfo == null)
        {
            return InfoObjectScope.None;
        }

        var result = InfoObjectScope.None;

        if (collectionTypeInfo.Polymorphism != PolymorphismType.Concrete)
        {
            result = InfoObjectScope.Collection;
            if (collectionTypeInfo.Polymorphism == PolymorphismType.OneOf)
            {
                if (collectionTypeInfo.Typeids.FirstOrDefault()?
                        .Equals(containedValue.GetTypeid()) == true)
                {
                    result = InfoObjectScope.None;
                }
            }
        }

        return result;
    }

    public enum InfoObjectScope
    {
        None,
        Single,
        Collection
    }
}
