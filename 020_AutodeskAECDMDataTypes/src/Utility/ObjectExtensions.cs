namespace Autodesk.AECDM.DataTypes.Utility;

/// <summary>
/// Argument checks used by the data type constructors.
/// </summary>
internal static class ObjectExtensions
{
    /// <summary>
    /// Throws ArgumentNullException naming the parameter when the value is null.
    /// </summary>
    internal static void ThrowIfNull(this object? value, string paramName)
    {
        ArgumentNullException.ThrowIfNull(value, paramName);
    }
}
