namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Raw push pin data as stored or exchanged, before conversion. Camera fields such as
/// IsOrthographic, FieldOfView and OrthographicHeight are null for 2D and sheet pins, so readers
/// must check them before use. Color is held as a hex string here, while IPushPin exposes a parsed
/// Color. Identifier may not be a Guid, so do not assume Guid parsing succeeds.
/// </summary>
public interface IPushPinData
{
    /// <summary>
    /// Gets or sets the unique identifier of the push pin.
    /// </summary>
    string Identifier { get; set; }

    /// <summary>
    /// Gets or sets the external identifier of the push pin.
    /// </summary>
    string ExternalId { get; set; }

    /// <summary>
    /// Gets or sets the 3D location point for the push pin.
    /// </summary>
    double[] Location { get; set; }

    /// <summary>
    /// Gets or sets the 3D view camera position for the push pin.
    /// </summary>
    double[] Eye { get; set; }

    /// <summary>
    /// Gets or sets the 3D view camera target position for the push pin.
    /// </summary>
    double[] Target { get; set; }

    /// <summary>
    /// Gets or sets the 3D view camera "up" direction vector for the push pin.
    /// </summary>
    double[] Up { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the push pin is orthographic (for 3D view) or unknown (for 2D and sheet views).
    /// </summary>
    bool? IsOrthographic { get; set; }

    /// <summary>
    /// Gets or sets the FOV value for 3D push pins (null for 2D or sheet view push pins).
    /// </summary>
    double? FieldOfView { get; set; }

    /// <summary>
    /// Gets or sets the 3D view "orthogonal" direction vector for the push pin.
    /// </summary>
    double[] WorldUpVector { get; set; }

    /// <summary>
    /// Gets or sets the orthographic height for the push pin.
    /// This represents how the height of the view frame.
    /// </summary>
    double? OrthographicHeight { get; set; }

    /// <summary>
    /// Gets or sets the color value of the push pin.
    /// This should be a hex string. Ex: #00deal
    /// <seealso href="https://en.wikipedia.org/wiki/Web_colors#Hex_triplet"/>
    /// </summary>
    string Color { get; set; }

    /// <summary>
    /// Gets or sets the raw issue data associated with the push pin, staged in an object.
    /// </summary>
    RawIssueData RawIssue { get; set; }
}
