/// <summary>
/// Host-side processing status constants for save notifications.
/// </summary>
internal sealed class HostProcessingStatus
{
    /// <summary>
    /// These lowercase strings are the values passed across the host boundary.
    /// </summary>
    public const string Pending = "pending";
    public const string Success = "success";
    public const string Error = "error";
}
