/*
 * Runs the steps for a view activation, given the document hash, the view's unique id and its 3D
 * flag.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public interface IViewActivatedSequencer
    {
        Task SequenceViewActivated(int documentHash, string viewUniqueId, bool is3D, CancellationToken cancellationToken = default);
    }
}
