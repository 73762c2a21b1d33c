/*
 * Removes deleted models from a collection that may contain nulls, and returns only non-null
 * properties.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public interface IModelPropsSanitiser
{
    Task<IReadOnlyCollection<IssueModelProps>> RemoveDeletedModels(IReadOnlyCollection<IssueModelProps?> models, CancellationToken cancellationToken);
}
