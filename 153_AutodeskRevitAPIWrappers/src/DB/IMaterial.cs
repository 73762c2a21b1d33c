namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Material" />
/// </summary>
public interface IMaterial : IElement
{
    /// <summary>
    ///     Returns the material representative color.
    /// </summary>
    /// <returns>The material representative color.</returns>
    IColor Color { get; }

    /// <summary>
    ///     Returns the transparency value of the material represented by a percentage.
    /// </summary>
    int Transparency { get; }
}
