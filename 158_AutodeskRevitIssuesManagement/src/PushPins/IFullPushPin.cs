namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Represents a 3D push pin with full view settings.
/// </summary>
public interface IFullPushPin : IPushPin
{
    /// <summary>
    /// Gets the 3D view camera position for the push pin.
    /// </summary>
    double[] Eye { get; }

    /// <summary>
    /// Gets the 3D location point for the push pin.
    /// </summary>
    double[] Location { get; }

    /// <summary>
    /// Gets the 3D view camera target position for the push pin.
    /// </summary>
    double[] Target { get; }

    /// <summary>
    /// Gets the 3D view camera 'up' direction vector for the push pin.
    /// </summary>
    double[] Up { get; }

    /// <summary>
    /// Gets the 3D view 'orthogonal' direction vector for the push pin.
    /// </summary>
    double[] WorldUp { get; }

    /// <summary>
    /// Gets the size of the push pin bounding box, if specified.
    /// </summary>
    double? BoxSize { get; }
}
