namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ColorWithTransparency" />
/// </summary>
public interface IColorWithTransparency : IRevitAdapter, System.IDisposable
{
    /// <summary>
    ///     Get integer value of blue component between 0 and 255.
    /// </summary>
    uint GetBlue();

    /// <summary>
    ///     Get integer value of green component between 0 and 255.
    /// </summary>
    uint GetGreen();

    /// <summary>
    ///     Get integer value of red component between 0 and 255.
    /// </summary>
    uint GetRed();

    /// <summary>
    ///     Get integer value of transparency between 0 and 100.
    /// </summary>
    uint GetTransparency();
}
