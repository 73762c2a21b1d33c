/*
 * Looks up a document's model properties by its hash, a result that may be null, and removes an
 * entry by hash.
 */
using System.Threading;
using System.Threading.Tasks;
using ModelProvision = Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.Caching
{
    public interface IDocumentModelInfoMap
    {
        Task<ModelProvision.IssueModelProps?> GetInfo(int documentHash, CancellationToken cancellationToken = default);
        void Remove(int documentHash);
    }
}
