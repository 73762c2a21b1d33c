/*
 * Captures one dispatcher at startup and hands it out later. Initialize must run exactly once,
 * before any resolve.
 */
using System;
using System.Windows.Threading;

namespace Autodesk.Revit.Issues.Management.Helpers;

public class DispatcherProvider : IDispatcherProvider
{
    private DispatcherAdapter _dispatcher;

    public void Initialize()
    {
        if (_dispatcher != null)
        {
            throw new InvalidOperationException("The dispatcher provider should only be initialised once on the UI thread.");
        }
        // CurrentDispatcher belongs to the calling thread, so calling Initialize from a non-UI
        // thread would capture the wrong dispatcher.
        _dispatcher = new DispatcherAdapter(Dispatcher.CurrentDispatcher);
    }

    public IDispatcherAdapter ResolveDispatcher()
    {
        if (_dispatcher == null)
        {
            throw new InvalidOperationException("The dispacher provider must be initialized on the UI thread before resolution.");
        }
        return _dispatcher;
    }
}
