namespace Autodesk.AECDM.ComponentProvider.Abstractions;

/// <summary>
/// This interface allows a framework host to filter out component provider instances.
/// The type is passed so that a framework host can efficiently look up static attributes
/// on the provider type without having to instantiate the object.
/// Any false return will not instantiate the component type.
/// </summary>
public interface IComponentProviderFilter
{
    /// <summary>
    /// Whether or not to instantiate the type of the component provider.
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    /// <param name="provider"></param>
    /// <returns></returns>
    bool IsAllowed<TSource>(IComponentProvider<TSource> provider);
}
