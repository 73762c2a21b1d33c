/*
 * Produces a model collection as a JSON string asynchronously, and accepts a cancellation token.
 */
namespace Autodesk.Revit.Issues.Management;

using System.Threading;
using System.Threading.Tasks;

public interface IModelCollectionJsonProvider
{
    Task<string> GetModelCollectionJson(CancellationToken cancellationToken);
}
