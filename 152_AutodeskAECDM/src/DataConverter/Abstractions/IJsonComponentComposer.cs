namespace Autodesk.AECDM.DataConverter.Abstractions;

using Autodesk.AECDM.ComponentProvider.Abstractions;
using Newtonsoft.Json.Linq;
using Autodesk.AECDM.TraversalAPI.Abstractions;

/// <summary>
/// This is the standardization interface for composing
/// a JSON output from a simple component instance.
/// </summary>
public interface IJsonComponentComposer
{
    /// <summary>
    /// This method will be called to get the JSON representation
    /// of a simple component.
    /// </summary>
    /// <param name="component"></param>
    /// <param name="binaryStore"></param>
    /// <returns></returns>
    JToken Compose(ComplexSingleBase component, IBinaryDataStore binaryStore);
}
