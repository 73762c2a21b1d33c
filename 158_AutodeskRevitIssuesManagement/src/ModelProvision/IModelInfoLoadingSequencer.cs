/*
 * Loads a document's issue model properties by its hash; the result may be null.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public interface IModelInfoLoadingSequencer
{
    Task<IssueModelProps?> LoadInfo(int documentHash, CancellationToken cancellationToken = default);
}
