namespace Autodesk.AECDM.DataConverter.Composer;

using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;
using static Autodesk.AECDM.DataConverter.Composer.JsonComposition;

/// <summary>
/// A concrete implementation of this interface is called
/// by the framework to compose an output JSON from
/// an Entity.
/// </summary>
public interface IJsonComposer
{
    /// <summary>
    /// This method is used when composing a full composition (default type),
    /// which includes all the information for the object.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    JObject Compose(IEntity element);

    /// <summary>
    /// This method is used when composing an alternate type of composition,
    /// such as a hash composition.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    JObject Compose(IEntity element, Mode mode);
}
