namespace Autodesk.AECDM.RevitComponentProvider;

using Autodesk.AECDM.DataConverter.Abstractions;

/// <summary>
/// This is a component decorator that tells the framework what is the correct
/// simple component type that needs to be mapped to it's associated IComponentComposer.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class RequiredComponentComposerAttribute : System.Attribute
{
    /// <summary>
    /// Constructor taking the Id of the string and the type of the component composer
    /// which has to implement IComponentComposer
    /// </summary>
    /// <param name="id"></param>
    /// <param name="componentComposerType"></param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public RequiredComponentComposerAttribute(string id, System.Type componentComposerType)
    {
        // A null id or composer type fails here, when the attribute is read, so a bad mapping
        // never reaches the composer factory.
        this.Id = id ?? throw new System.ArgumentNullException(nameof(id));
        this.ComposerType = componentComposerType ?? throw new System.ArgumentNullException(nameof(componentComposerType));

        // The check is against IJsonComponentComposer, so a type that only matches by name is
        // rejected; IsAssignableFrom also accepts derived classes and the interface type itself.
        if (!typeof(IJsonComponentComposer).IsAssignableFrom(componentComposerType))
        {
            // The message says IComponentComposer but the type tested is IJsonComponentComposer.
            throw new System.ArgumentException($"The type {componentComposerType.FullName} must implement IComponentComposer.", nameof(componentComposerType));
        }
    }

    /// <summary>
    /// The simple component type Id for which it applies to.
    /// </summary>
    public string Id { get; }

    /// <summary>
    /// The IComponentComposer type to use if an instance of to the simple component
    /// determines that it's Id is that of this.Id, meaning it's the simple component instance
    /// type.
    /// </summary>
    public System.Type ComposerType { get; }
}
