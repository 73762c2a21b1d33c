namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Color" />
/// </summary>
public interface IColor : IRevitAdapter
{
    /// <summary>
    ///     Constructs the color's blue value(set/get).
    /// </summary>
    byte Blue { get; set; }

    /// <summary>
    ///     Constructs the color's green value(set/get).
    ///     Input: The green value for the new object.
    /// </summary>
    byte Green { get; set; }

    /// <summary>
    ///     Constructs the color's red value(set/get).
    ///     Input: The red value for the new object.
    /// </summary>
    byte Red { get; set; }
}
