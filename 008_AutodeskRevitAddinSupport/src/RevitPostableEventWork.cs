/*
 * Wraps a delegate given to RevitEventQueue.Post, with or without one stored argument, as a unit
 * of work. An OperationCanceledException raised while the passed token is cancelled is swallowed.
 * Any other exception is captured and handed to the exception dispatcher rather than thrown out of
 * Execute, because Post gives the caller nothing to observe.
 */
using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;
using System.Runtime.ExceptionServices;

namespace Autodesk.Revit.Addin.Support;

internal class RevitPostableEventWork : IUnitOfRevitEventWork
{
    public RevitPostableEventWork(IRevitExceptionDispatcher revitExceptionDisplay, Action<IUIApplication, CancellationToken> work)
    {
        Check.IsNotNull(work, nameof(work));
        Check.IsNotNull(revitExceptionDisplay, nameof(revitExceptionDisplay));
        _work = work;
        _revitExceptionDisplay = revitExceptionDisplay;
    }

    private readonly IRevitExceptionDispatcher _revitExceptionDisplay;
    private readonly Action<IUIApplication, CancellationToken> _work;

    public void Execute(IUIApplication app, CancellationToken ct)
    {
        ExceptionDispatchInfo dispatch = default!;

        // The capture runs inside the exception filter, before the catch body. The filter always
        // returns true, so the second clause takes every exception the first one did not.
        bool CaptureException(Exception e)
        {
            dispatch = ExceptionDispatchInfo.Capture(e);
            return true;
        }

        // Cancellation is ignored only when ct itself is cancelled; an OperationCanceledException
        // from some other token falls through and is dispatched.
        try
        {
            this._work(app, ct);
        }
        catch
            (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // ignored.
        }
        catch
            (Exception e) when (CaptureException(e))
        {
            // Dispatch the uncaught object on the main event UI thread to be handled
            // by the user response to errors.
            _revitExceptionDisplay.DispatchException(dispatch);
        }
    }
}

/// <summary>
/// Same handling as the non-generic class, except that the argument is stored at construction and
/// passed to the delegate in Execute.
/// </summary>
internal class RevitPostableEventWork<TArg> : IUnitOfRevitEventWork
{
    public RevitPostableEventWork(IRevitExceptionDispatcher revitExceptionDisplay, Action<IUIApplication, TArg, CancellationToken> work, TArg argument)
    {
        Check.IsNotNull(work, nameof(work));
        Check.IsNotNull(revitExceptionDisplay, nameof(revitExceptionDisplay));
        _work = work;
        _revitExceptionDisplay = revitExceptionDisplay;
        _arg = argument;
    }

    private readonly IRevitExceptionDispatcher _revitExceptionDisplay;
    private readonly Action<IUIApplication, TArg, CancellationToken> _work;
    private readonly TArg _arg;

    public void Execute(IUIApplication app, CancellationToken ct)
    {
        ExceptionDispatchInfo dispatch = default!;

        bool CaptureException(Exception e)
        {
            dispatch = ExceptionDispatchInfo.Capture(e);
            return true;
        }

        try
        {
            this._work(app, this._arg, ct);
        }
        catch
            (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // ignored.
        }
        catch
            (Exception e) when (CaptureException(e))
        {
            // Dispatch the uncaught object on the main event UI thread to be handled
            // by the user response to errors.
            _revitExceptionDisplay.DispatchException(dispatch);
        }
    }
}
