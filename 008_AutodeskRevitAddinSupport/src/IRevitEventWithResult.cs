/*
 * Declares a unit of work producing a covariant result from only a token.
 */
using System.Threading;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitEventWithResult<out TResult>
    {
        TResult Execute(CancellationToken ct);
    }
}
