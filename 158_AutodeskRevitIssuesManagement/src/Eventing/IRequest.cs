namespace Autodesk.Revit.Issues.Management.Eventing;

/// <summary>
/// Base holder for request settings.
/// </summary>
public interface IRequest
{
    /// <summary>
    /// True if the request can be combined with other requests, false if it cannot.
    /// </summary>
    bool IsBatchable { get; }
}
