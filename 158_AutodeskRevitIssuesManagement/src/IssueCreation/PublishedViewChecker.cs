/*
 * Answers whether a view is published. Both methods fetch the viewable identifiers for a project
 * and version from the cache. They then match each identifier's ViewableId against the view's
 * unique id using ordinal string equality.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// <inheritdoc/>
/// </summary>
public class PublishedViewChecker : IPublishedViewChecker
{
    private readonly IViewableIdentifiersCache _viewableIdentifiersCache;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="viewableIdentifiersCache"></param>
    public PublishedViewChecker(IViewableIdentifiersCache viewableIdentifiersCache)
    {
        Check.IsNotNull(viewableIdentifiersCache, nameof(viewableIdentifiersCache));

        _viewableIdentifiersCache = viewableIdentifiersCache;
    }

    /// <inheritdoc />
    public async Task<bool> IsViewPublished(string viewUniqueId, Guid projectId, string versionUrn, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        var drawingSets = await _viewableIdentifiersCache.GetViewableIdentifiers(projectId, versionUrn, ct).ConfigureAwait(false);

        ct.ThrowIfCancellationRequested();

        // True as soon as any identifier matches; an empty list yields false.
        return drawingSets.Any(v => v.ViewableId == viewUniqueId);
    }

    /// <inheritdoc />
    public async Task<ViewableIdentifier?> GetPublishedViewable(string viewUniqueId, Guid projectId, string versionUrn, CancellationToken ct)
    {
        var drawingSets = await _viewableIdentifiersCache.GetViewableIdentifiers(projectId, versionUrn, ct).ConfigureAwait(false);

        // Returns the first match or null, and callers treat null as not published.
        return drawingSets.FirstOrDefault(v => v.ViewableId == viewUniqueId);
    }
}
