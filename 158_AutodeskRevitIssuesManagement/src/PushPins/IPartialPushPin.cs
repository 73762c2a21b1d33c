namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Represents a 2D push pin with partial view settings.
/// </summary>
public interface IPartialPushPin : IPushPin
{
    /// <summary>
    /// Gets the model URN associated with the 2D push pin.
    /// </summary>
    public string ModelUrn { get; }
}
