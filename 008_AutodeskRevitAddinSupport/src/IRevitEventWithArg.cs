/*
 * Declares a unit of work taking one contravariant argument plus a cancellation token.
 */
using System.Threading;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitEventWithArg<in TArg>
    {
        void Execute(TArg arg, CancellationToken ct);
    }
}
