using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.DataConverter.Composer;

/// <summary>
/// This is the base class of JSON component composer.
/// It's based of the framework component composer class.
/// not the framework component composer interface so the
/// hash code can be generated.
/// </summary>
public abstract class JsonComponentComposer : IJsonComponentComposer
{
    /// <summary>
    /// This converter base class takes care of the component hash.
    /// But sadly, the component types from Revit do not define
    /// a custom hash. However, if the Custom Component Provider's
    /// GetSubordinate method returns the entity
    /// that has the hash set on it, it will be properly hashed.
    /// </summary>
    /// <param name="component"></param>
    /// <param name="binaryStore"></param>
    /// <returns></returns>
    public abstract JToken Compose(ComplexSingleBase component, IBinaryDataStore binaryStore);
}
