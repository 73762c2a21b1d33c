/*
 * Declares a disposable queue that accepts delegates receiving the IUIApplication and a
 * cancellation token, either fire-and-forget through Post or awaited through ExecuteAsync.
 * Overloads carry one typed argument, return a result, or both, and Shutdown ends the queue apart
 * from disposal.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitEventQueue : IDisposable
    {
        void Post(Action<IUIApplication, CancellationToken> work, CancellationToken ct = default);

        void Post<TArg>(Action<IUIApplication, TArg, CancellationToken> work, TArg argument, CancellationToken ct = default);

        Task ExecuteAsync(Action<IUIApplication, CancellationToken> work, CancellationToken ct);

        Task ExecuteAsync<TArg>(Action<IUIApplication, TArg, CancellationToken> work, TArg argument, CancellationToken ct);

        Task<TResult> ExecuteAsync<TResult>(Func<IUIApplication, CancellationToken, TResult> work, CancellationToken ct);

        Task<TResult> ExecuteAsync<TArg, TResult>(Func<IUIApplication, TArg, CancellationToken, TResult> work, TArg argument, CancellationToken ct);

        void Shutdown();
    }
}
