/*
 * Fetches the viewable identifiers for a project's model version; the returned collection itself
 * may be null.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Caching
{
    public interface IViewableIdentifiersCache
    {
        Task<IReadOnlyCollection<ViewableIdentifier>?> GetViewableIdentifiers(Guid projectId, string versionUrn, CancellationToken ct);
    }
}
