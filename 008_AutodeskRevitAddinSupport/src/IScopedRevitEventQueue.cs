/*
 * Declares a queue that takes event types rather than delegates: each TScoped must implement one
 * of the four IRevitEvent interfaces, and that constraint fixes whether it takes an argument and
 * returns a result. Post does not wait for the work; ExecuteAsync returns a Task for it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Addin.Support
{
    public interface IScopedRevitEventQueue
    {
        void Post<TScoped>(CancellationToken ct)
            where TScoped : IRevitEvent;

        void Post<TScoped, TArg>(TArg argument, CancellationToken ct)
            where TScoped : IRevitEventWithArg<TArg>;

        Task ExecuteAsync<TScoped>(CancellationToken ct)
            where TScoped : IRevitEvent;

        Task ExecuteAsync<TScoped, TArg>(TArg arg, CancellationToken ct)
            where TScoped : IRevitEventWithArg<TArg>;

        Task<TResult> ExecuteAsync<TScoped, TResult>(CancellationToken ct)
            where TScoped : IRevitEventWithResult<TResult>;

        Task<TResult> ExecuteAsync<TScoped, TArg, TResult>(TArg arg, CancellationToken ct)
            where TScoped : IRevitEventWithArgAndResult<TArg, TResult>;

        void Shutdown();
    }
}
