namespace Autodesk.AECDM.Revit.Abstractions;

using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

/// <summary>
/// This is an optional interface implemented by the Framework Host and
/// can be retrieved from the Lifetime Scope.
/// </summary>
public interface IHashProvider
{
    /// <summary>
    /// This method is used to compute a hash to help with
    /// deduplication. You should not store or use this
    /// value outside of the framework as it may not yield the
    /// same result given different input parameters.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="composer"></param>
    /// <returns></returns>
    string GetHash(IEntity element, IJsonComposer composer);

    /// <summary>
    /// This method is used to compute a hash directly using a 
    /// generated JSON result. You should not store or use this
    /// value outside of the framework as it may not yield the
    /// same result given different input parameters.
    /// </summary>
    /// <param name="apsJsonElement"></param>
    /// <returns></returns>
    string GetHash(JObject apsJsonElement);
}
