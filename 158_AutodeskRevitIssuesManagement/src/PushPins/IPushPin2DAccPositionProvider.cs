using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Provides push pin position cache/fetch support for 2D ACC seed issues.
/// Only a single position will be cached per-issue ID, per-document.
/// </summary>
public interface IPushPin2DAccPositionProvider
{
    /// <summary>
    /// Attempts to have a simple continuous try at a 2D ACC issue's push pin position.
    /// When this gets called for the first time for a given issue Guid, the approximated position will be cached for its lifetime within this application session.
    /// </summary>
    bool TryGetCachedPosition(Guid issueId, out Acc2DIssuePosition position);

    /// <summary>
    /// Requests all missing issue positions in (at most) 2 paginated requests.
    /// </summary>
    Task EnsureAllPositionsAreRequested(Guid projectId, IReadOnlyCollection<Acc2DIssueItem> requiredIssues, CancellationToken cancellationToken = default);
}
