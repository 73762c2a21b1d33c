/*
 * Fetches the 2D transforms of a viewable, identified by project, version URN and viewable id; the
 * result may be null.
 */
using System;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Caching
{
    public interface ITwoDimensionalViewableTransformsCache
    {
        Task<TwoDimensionalViewableTransforms?> GetTwoDimensionalViewableTransforms(Guid projectId, string versionUrn, string viewableId, CancellationToken ct);
    }
}
