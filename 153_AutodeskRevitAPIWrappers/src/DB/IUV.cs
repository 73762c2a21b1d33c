namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.UV" />
/// </summary>
public interface IUV : IRevitAdapter
{
    /// <summary>
    ///     The U coordinate.
    /// </summary>
    double U { get; }

    /// <summary>
    ///     The V coordinate.
    /// </summary>
    double V { get; }

    /// <summary>
    ///     Adds two UV.
    /// </summary>
    /// <param name="source">The UV to be added.</param>
    IUV Add(IUV source);

    /// <summary>
    ///     Multiply a value in UV.
    /// </summary>
    /// <param name="value">The multiplicative value.</param>
    IUV Multiply(double value);
}
