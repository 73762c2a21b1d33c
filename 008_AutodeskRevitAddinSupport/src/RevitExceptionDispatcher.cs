using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using System.Runtime.ExceptionServices;
using System.Windows.Threading;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Dispatches captured exceptions so they are rethrown on the
/// current dispatcher
/// </summary>
[ExcludeFromCodeCoverage]
public class RevitExceptionDispatcher : IRevitExceptionDispatcher
{
    /// <inheritdoc />
    public void DispatchException(ExceptionDispatchInfo e)
    {
        Check.IsNotNull(e, nameof(e));
        // This rethrows on the dispatcher of the calling thread, at input priority, keeping the
        // original stack trace.
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, e.Throw);
    }
}
