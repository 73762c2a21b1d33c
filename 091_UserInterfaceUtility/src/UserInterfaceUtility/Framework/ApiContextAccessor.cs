using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using UserInterfaceUtility.Framework.APIHandlers;

namespace UserInterfaceUtility.Framework
{
    /// <summary>
    /// Provides api context switching when it is required.
    /// </summary>
    public class ApiContextAccessor
    {
        /// <summary>
        /// Runs delegates where Revit API calls are allowed. Call Destroy to release the handlers
        /// that the constructor registers.
        /// </summary>
        public AddInId AddInId { get; }
        private readonly ExternalEventsManager m_eventsManager;

        /// <summary>
        /// Up to 10 raise attempts are made 100 ms apart. A busy event system is therefore waited
        /// on for about one second before the task faults.
        /// </summary>
        private const int m_maxRetries = 10;
        private const int m_retryDelayMs = 100;

        /// <summary>
        /// Constructs the context switcher object.
        /// </summary>
        public ApiContextAccessor(AddInId addInId)
        {
            AddInId = addInId;
            m_eventsManager = new ExternalEventsManager();
            m_eventsManager.RegisterHandlers();
        }

        /// <summary>
        /// Destroys context switcher resources.
        /// </summary>
        public void Destroy()
        {
            m_eventsManager.Destroy();
        }

        /// <summary>
        /// Executes the specified mapping function and returns the result
        /// </summary>
        /// <typeparam name="T">Type to return</typeparam>
        /// <param name="funcToRun">Lambda function to execute, maps UIApplication to a return type</param>
        /// <returns></returns>
        public Task<T> ExecuteInApiContext<T>(Func<UIApplication, T> funcToRun)
        {
            // Null is rejected synchronously, before any task exists. Inside the API context the
            // worker runs inline and the returned task is already complete. Otherwise the task
            // completes later, when the host runs the event. A null UIApplication.Instance counts
            // as outside the context.
            if (funcToRun == null)
            {
                throw new ArgumentNullException(nameof(funcToRun));
            }

            // Create a TaskCompletionSource to manage the task
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();

            // Create a worker object to wrap the lambda function
            ApiContextWorker<T> worker = new ApiContextWorker<T>(tcs, funcToRun);

            // Check the execution context of the current task
            bool? isApiContext = UIApplication.Instance?.Application?.IsInAPIContext();

            // Check to see whether we are running in an API context already
            if (isApiContext == true)
            {
                //We are already in an API context, assume the UIApplication is already set
                worker.Execute(UIApplication.Instance);
            }
            else
            {
                //We are not in an API context, so raise an event to execute the API through the external event manager
                //We wrap this in another Task.Run to asynchronously wait if the external event system is busy to execute
                //this solution in order to prevent any deadlocking or freezing of a synchronously task queue
                //Usually this approach isn't needed unless someone intentionally synchronously blocks execution
                //for an awaited task.
                Task.Run(()=>ExecuteWithRetry(worker, tcs));
            }

            // Return the task from the TaskCompletionSource
            return tcs.Task;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so Sleep blocks neither the caller nor the host's UI
        /// thread. It returns once the event is raised, and the worker then completes the task.
        /// </summary>
        private void ExecuteWithRetry<T>(ApiContextWorker<T> worker, TaskCompletionSource<T> tcs)
        {
            for (int attempt = 0; attempt < m_maxRetries; attempt++)
            {
                //Try to raise the event
                bool eventRaised = m_eventsManager.Execute(worker);

                //If the event was raised exit the method, otherwise continue to retry
                //the event raising within the retry attempt count
                if (eventRaised)
                {
                    return;
                }

                Thread.Sleep(m_retryDelayMs);
            }

            // If we exit the loop without success, set the exception in the TaskCompletionSource
            tcs.TrySetException(new InvalidOperationException(
                $"Failed to raise external event after {m_maxRetries} attempts"));
        }

        /// <summary>
        /// Executes the specified action
        /// </summary>
        /// <param name="actionToRun">>Lambda function to execute, maps UIApplication to a void return type</param>
        /// <returns></returns>
        public Task ExecuteInApiContext(Action<UIApplication> actionToRun)
        {
            // Reuses the generic path. The task's result is null and is discarded.
            if (actionToRun == null)
            {
                throw new ArgumentNullException(nameof(actionToRun));
            }

            // Call the generic version with a lambda that invokes the action and returns null.
            return ExecuteInApiContext(uiApp =>
            {
                actionToRun(uiApp);
                return (object)null;
            });
        }


        /// <summary>
        /// ApiContextWorker implements the IExternalEventWorker that runs the wrapped function and completes the awaited task with its result.
        /// </summary>
        /// <typeparam name="T">Generic, sets the return type of the awaited task</typeparam>
        private class ApiContextWorker<T> : IExternalEventWorker
        {
            /// <summary>
            /// Completes its task once, with either the function's result or the exception it
            /// threw. Exceptions therefore reach the awaiting caller rather than the host's event
            /// loop.
            /// </summary>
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
                    //Execute the mapping function generating a return type of T.  Pass the revitApp in.
                    var result = m_funcToRun(revitApp);

                    //Set the result of the mapped lambda
                    m_taskCompletionSource.SetResult(result);

                }
                catch (Exception ex)
                {
                    // If an exception occurs, set the exception in the TaskCompletionSource
                    m_taskCompletionSource.SetException(ex);
                }

            }
            /// <summary>
            /// The name is the closed generic type's name, for example "ApiContextWorker`1".
            /// </summary>
            public String GetName()
            {
                return GetType().Name;
            }
        }
    }
}
