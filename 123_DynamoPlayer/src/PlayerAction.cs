/*
 * Wraps a delegate as a one-shot action whose result reaches callers through a task that is
 * finished in two steps. Execute runs the delegate and either stores its return value or faults
 * the task. Complete then publishes the stored value. Callers set Status to WaitingToRun before
 * the first Execute, and Status then moves through Running to RanToCompletion.
 */
using System;
using System.Threading.Tasks;

namespace DynamoPlayer
{
    internal class PlayerAction<TReturnType> : IPlayerAction
    {
        private readonly Func<TReturnType> _action; // task
        /// <summary>
        /// Holds the delegate's return value between Execute and Complete; it stays at its default
        /// when the delegate threw.
        /// </summary>
        private TReturnType _result;
        private readonly TaskCompletionSource<TReturnType> _taskCompletionSource = new TaskCompletionSource<TReturnType>();

        public PlayerAction(Func<TReturnType> action, bool requiresUI)
        {
            this._action = action;
            RequiresUI = requiresUI;
        }

        public ActionStatus Status { get; set; }

        public Task<TReturnType> Result
        {
            get
            {
                return _taskCompletionSource.Task;
            }
        }

        public bool RequiresUI { get; private set; }

        public void SetException(string message)
        {
            _taskCompletionSource.SetException(new Exception(message));
        }

        public void Complete()
        {
            // Calling Complete before Execute has finished faults the task instead of publishing a
            // default value.
            if (Status != ActionStatus.RanToCompletion)
            {
                SetException("Action must ran to completion before forwarding result");
                Status = ActionStatus.RanToCompletion;
                return;
            }

            // A task already faulted by a throwing delegate keeps its exception; only a task with
            // no exception receives the stored result.
            if (_taskCompletionSource.Task.Exception == null)
            {
                _taskCompletionSource.SetResult(_result);
            }
        }

        public void Execute()
        {
            // A second Execute faults the task rather than running the delegate again.
            if (Status != ActionStatus.WaitingToRun)
            {
                SetException("Action must only be executed once");
                Status = ActionStatus.RanToCompletion;
                return;
            }

            try
            {
                Status = ActionStatus.Running;
                _result = _action.Invoke();
            }
            catch (Exception ex)
            {
                _taskCompletionSource.SetException(ex);
            }

            Status = ActionStatus.RanToCompletion;
        }
    }
}
