namespace Autodesk.AECDM.DataConverter.Abstractions;

/// <summary>
/// This is the interface for a factory type that is able to instantiate a new
/// IJsonComponentComposer type from a given component type id.
/// </summary>
public interface IJsonComponentComposerFactory
{
    /// <summary>
    /// This method is called when the framework host registers itself as a framework
    /// composer.
    /// </summary>
    /// <param name="componentType"></param>
    /// <param name="composerType"></param>
    void Register(string componentType, System.Type composerType);

    /// <summary>
    /// This method is called when the framework system is preparing to compose
    /// a component instance.
    /// </summary>
    /// <param name="componentType"></param>
    /// <returns></returns>
    IJsonComponentComposer Create(string componentType);
}
