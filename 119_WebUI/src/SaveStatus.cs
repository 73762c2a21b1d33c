/// <summary>
/// Save status constants matching the Forma JavaScript API.
/// </summary>
internal sealed class SaveStatus
{
    /// <summary>
    /// Values are compared as exact strings, so their case matters.
    /// </summary>
    public const string InProgress = "IN_PROGRESS";
    public const string Done = "DONE";
    public const string Failed = "FAILED";
}
