/// <summary>
/// Unit system values for host and Forma compatibility.
/// </summary>
internal sealed class OuiUnitSystem
{
    /// <summary>
    /// Lowercase strings; callers compare them literally.
    /// </summary>
    public const string Metric = "metric";
    public const string Imperial = "imperial";
}
