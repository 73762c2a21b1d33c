using System.Drawing;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Represents a push pin, which can be either 2D or 3D, and contains common properties.
/// </summary>
public interface IPushPin
{
    /// <summary>
    /// Gets the unique identifier of the push pin.
    /// This may be a non-<see cref="Guid"/>-formatted string, for example if the issue is from BIM360 (with a format like "c975bd4b3d5f361a4e321e73-126b190").
    /// </summary>
    string Identifier { get; }

    /// <summary>
    /// Gets the <see cref="Guid"/>-formatted version of <see cref="Identifier"/>.
    /// Use this when you know the identifier will be a <see cref="Guid"/>.
    /// Note that .NET guid encoding and decoding will have issues that would lead to an exception being thrown if <see cref="Identifier"/> is not guid-formatted.
    /// </summary>
    /// <remarks>
    /// This will throw an exception if <see cref="Identifier"/> isn't guid-formatted.
    /// Take care when calling this for a push pin that may have come from BIM 360.
    /// </remarks>
    Guid Guid { get; }

    /// <summary>
    /// Gets the color of the push pin.
    /// </summary>
    Color Color { get; }

    /// <summary>
    /// Gets the external identifier of the push pin.
    /// </summary>
    string ExternalId { get; }

    /// <summary>
    /// Gets a value indicating whether the push pin is a 3D model location (<see langword="true"/>) or a 2D drawing/sheet location (<see langword="false"/>).
    /// </summary>
    bool Is3D { get; }

    /// <summary>
    /// Gets the viewable identifier associated with the push pin.
    /// </summary>
    string ViewableId { get; }

    /// <summary>
    /// Gets the name of the view containing the push pin.
    /// </summary>
    string ViewName { get; }
}
