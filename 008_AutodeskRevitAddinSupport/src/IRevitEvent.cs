/*
 * Declares a unit of work that takes only a cancellation token and returns nothing.
 */
using System.Threading;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitEvent
    {
        void Execute(CancellationToken ct);
    }
}
