/*
 * Runs a delegate with Revit's UIApplication inside an API context and returns a Task for its
 * result. Code already in API context runs the worker at once on the calling thread. Otherwise the
 * worker is queued through the shared ExternalEventsManager, and the Task completes when the event
 * invokes it. ApiContextWorker carries the delegate and the TaskCompletionSource on both paths.
 */
using System;
using System.Threading.Tasks;
using UserInterfaceUtility.Framework.APIHandlers;
using Autodesk.Revit.UI;

namespace UserInterfaceUtility.Framework
{
    /// <summary>
    /// Provides methods to ensure API calls execute within the correct Revit API context.
    /// </summary>
    public static class ApiUtils
    {

        internal static UIApplication UIApplicationInstance => UIApplication.Instance;
        public static Task<T> EnsureApiContext<T>(Func<UIApplication, T> funcToRun)
        {
            if (funcToRun == null)
            {
                throw new ArgumentNullException(nameof(funcToRun));
            }

            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
            ApiContextWorker<T> worker = new ApiContextWorker<T>(tcs, funcToRun);

            // The null-conditional chain yields null when there is no UIApplication instance, and
            // null takes the external-event path just like false.
            bool? isApiContext = UIApplicationInstance?.Application?.IsInAPIContext();
            if (isApiContext == true)
            {
                worker.Execute(UIApplication.Instance);
            }
            else
            {
                // Only one attempt is made; if the event cannot be raised, the returned task
                // faults immediately instead of retrying.
                var eventRaised = ExternalEventsManager.Instance.Execute(worker);
                if (!eventRaised)
                {
                    tcs.SetException(new InvalidOperationException("Failed to raise external event"));
                }
            }

            return tcs.Task;
        }

        public static Task EnsureApiContext(Action<UIApplication> actionToRun)
        {
            if (actionToRun == null)
            {
                throw new ArgumentNullException(nameof(actionToRun));
            }

            // The action is wrapped as a function returning null, so the generic path handles both
            // overloads.
            return EnsureApiContext(uiApp =>
            {
                actionToRun(uiApp);
                return (object)null;
            });
        }

        private class ApiContextWorker<T> : IExternalEventWorker
        {
            private readonly Func<UIApplication, T> m_funcToRun;
            private readonly TaskCompletionSource<T> m_taskCompletionSource;

            public ApiContextWorker(TaskCompletionSource<T> tcs, Func<UIApplication, T> funcToRun)
            {
                m_taskCompletionSource = tcs;
                m_funcToRun = funcToRun;
            }

            public void Execute(UIApplication revitApp)
            {
                try
                {
                    // An exception from the delegate faults the task rather than propagating into
                    // the event handler or the caller.
                    var result = m_funcToRun(revitApp);
                    m_taskCompletionSource.SetResult(result);
                }
                catch (Exception ex)
                {
                    m_taskCompletionSource.SetException(ex);
                }
            }

            public string GetName() => GetType().Name;
        }
    }
}
