namespace Autodesk.AECDM.DataConverter.Composer;

/// <summary>
/// This static class defines the composition types
/// that can be output from the converter.
/// </summary>
public static class JsonComposition
{
    /// <summary>
    /// This enum defines different compositions of
    /// JSON output from the converter.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// When this mode is set,
        /// the component will be output with only
        /// the Id and the given hash included in the result.
        /// </summary>
        Hash = 1,
    }
}
