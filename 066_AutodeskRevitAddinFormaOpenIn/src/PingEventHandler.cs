/*
 * Signals a wait handle when Revit runs it as an external event, so a caller that calls Reset,
 * raises the event and waits can tell whether Revit's API thread is processing requests.
 */
using System;
using System.Threading;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaOpenIn;

/// <summary>
/// External event handler for ping checks.
/// </summary>
public class PingEventHandler : IExternalEventHandler
{
    private readonly ManualResetEventSlim _completionEvent = new(false);

    public void Reset()
    {
        _completionEvent.Reset();
    }

    public bool WaitForCompletion(TimeSpan timeout)
    {
        return _completionEvent.Wait(timeout);
    }

    public void Execute(UIApplication app)
    {
        _completionEvent.Set();
    }

    public string GetName()
    {
        return "FormaOpenIn_Ping";
    }
}
