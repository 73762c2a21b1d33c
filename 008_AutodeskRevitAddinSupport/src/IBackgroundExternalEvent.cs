/*
 * Declares a disposable runner that executes one IUnitOfRevitEventWork as an awaitable,
 * cancellable Task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Addin.Support
{
    public interface IBackgroundExternalEvent : IDisposable
    {
        Task Run(IUnitOfRevitEventWork work, CancellationToken ct);
    }
}
