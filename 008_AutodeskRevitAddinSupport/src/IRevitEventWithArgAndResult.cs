/*
 * Declares a unit of work mapping one argument and a token to a result.
 */
using System.Threading;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitEventWithArgAndResult<in TArg, out TResult>
    {
        TResult Execute(TArg arg, CancellationToken ct);
    }
}
