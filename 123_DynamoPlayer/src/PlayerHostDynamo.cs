/*
 * Base host that runs work for the player one item at a time, on a schedule chosen by a subclass.
 * RunAction wraps a delegate in a PlayerAction, stores it in the single _action slot and calls
 * RaiseExecutionEvent. The subclass's loop then calls RunAction() to execute it. Once Dynamo is
 * idle, the loop calls RemovePlayerItemInProgress to publish the result and free the slot. The
 * class also exposes the DynamoModel, its state and current workspace, and relays webhook
 * subscriptions and document-name events to listeners.
 */
using System;
using System.Threading.Tasks;
using Dynamo.Controls;
using Dynamo.Models;
using Dynamo.ViewModels;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Workspaces;

namespace DynamoPlayer
{
    public abstract class PlayerHostDynamo : IPlayerHost
    {
        public event EventHandler<WebhookSubscription> SubscriberAdded;
        public event EventHandler<CallbackEvent> SendToSubscribers;
        private DynamoViewModel _dynamoViewModel;


        /// <summary>
        /// Single slot for the current action; each RunAction call replaces whatever is stored
        /// here.
        /// </summary>
        IPlayerAction _action;

        protected abstract void RaiseExecutionEvent();

        public PlayerHostDynamo(DynamoModel dynamoModel, IDynamoPlayerLogger<PlayerHostDynamo> logger)
        {
            Logger = logger;
            _action = null;
            DynamoModel = dynamoModel;
        }

        #region public methods

        public DynamoViewModel DynamoViewModel
        {
            // Throws rather than returning null when no view model was assigned.
            get { if (_dynamoViewModel == null) throw new ApplicationException("Dynamo ViewModel not set."); 
                return _dynamoViewModel; }
            set { _dynamoViewModel = value; }
        }

        public Watch3DView View3d { get; protected set; }

        public PlayerAppProcess AppProcess { get; set; }

        protected IDynamoPlayerLogger Logger { get; }

        /// <summary>
        /// Shuts down a running DynamoModel, or saves the preferences when it was never started
        /// </summary>
        public void HandleHostShutdown()
        {
            //Check if we created the dynamo instance
            if (DynamoModel?.State == DynamoModel.DynamoModelState.Running)
            {
                try
                {
                    DynamoModel.ShutDown(false);
                }
                catch (Exception e)
                {
                    Logger.LogError("Failed to shutdown ui-less DynamoModel " + e.Message);
                }
            }
            else if (DynamoModel == null || DynamoModel.State == DynamoModel.DynamoModelState.NotStarted)
            {
                //prevent UI restore startup dialog
                Dynamo.Configuration.PreferenceSettings.Instance.Save(Dynamo.Core.PathManager.Instance.PreferenceFilePath);
            }
        }

        public DynamoModel DynamoModel { get; set; }

        public DynamoModel.DynamoModelState GetDynamoModelState()
        {
            if(DynamoModel == null)
            {
                // With no model, the state reads as NotStarted.
                return DynamoModel.DynamoModelState.NotStarted;
            }
            else
            {
                //workaround for dynamo CLI mode
                return DynamoModel.IsTestMode ?  DynamoModel.DynamoModelState.Running : DynamoModel.State;
            }
        }

        /// <summary>
        /// Currently open workspace.
        /// </summary>
        public HomeWorkspaceModel CurrentWorkspace
        {
            get
            {
                // Throws when there is no model or the open workspace is not a HomeWorkspaceModel.
                return DynamoModel?.CurrentWorkspace as HomeWorkspaceModel ?? throw new ApplicationException("Workspace unavailable.");
            }
        }

        /// <summary>
        /// False when the slot is empty, so callers need not check HasAction first.
        /// </summary>
        protected bool ActionRequiresUI { get {  return HasAction() && _action.RequiresUI; }  }

        public Task<TReturnType> RunAction<TReturnType>(Func<TReturnType> action, bool requiresUI = false)
        {
            if (!IsHostReady())
            {
                // The refusal happens before anything is queued, so the stored action is
                // untouched.
                throw new DynamoApiException("Busy, denying request.", ErrorCode.Forbidden);
            }

            var playerTask = new PlayerAction<TReturnType>(action, requiresUI);
            _action = playerTask;
            // WaitingToRun must be set before the execution event fires, because the loop only
            // executes actions in that state.
            playerTask.Status = ActionStatus.WaitingToRun;
            RaiseExecutionEvent();
            // The task completes only after the subclass's loop has both executed the action and
            // called RemovePlayerItemInProgress.
            return playerTask.Result;
        }

        public Task RunAction(Action action, bool requiresUI = false)
        {
            // Adapts a void action to the generic path; the true return value only gives the task
            // a result type.
            return RunAction(() =>
            {
                action();
                return true;
            }, requiresUI);
        }

        public virtual bool IsHostReady()
        {
            // The default accepts every request; a subclass returning false makes RunAction throw
            // with ErrorCode.Forbidden.
            return true;
        }

        public virtual void ExecuteNode(NodeModel node)
        {
            Logger.LogError("ExecuteNode not implemented in current host configuration");
        }

        /// <summary>
        /// Notifies listeners that a new webhook subscriber was added
        /// </summary>
        public void Subscribe(WebhookSubscription body)
        {
            SubscriberAdded?.Invoke(this, body);
        }

        #endregion
        #region protected methods

        /// <returns>true when Dynamo is not idle</returns>
        protected bool IsDynamoModelBusy()
        {
            // A null scheduler counts as idle, because comparing a null bool? with true gives
            // false.
            return DynamoModel != null &&
                   GetDynamoModelState() != DynamoModel.DynamoModelState.NotStarted &&
                   (DynamoModel.Scheduler?.HasPendingTasks == true || DynamoModel.Scheduler?.HasTaskInProgress == true);
        }

        protected virtual bool CanSchedulePlayerItem()
        {
            return HasAction();
        }

        protected bool HasAction()
        {
            return _action != null;
        }

        protected bool HasActionWaiting()
        {
            // Only an action that has not yet executed counts as waiting; running or finished ones
            // do not.
            return _action?.Status == ActionStatus.WaitingToRun;
        }

        protected void RemovePlayerItemInProgress()
        {
            // Only a finished action is removed; a waiting or running one stays in the slot.
            if (_action?.Status == ActionStatus.RanToCompletion)
            {
                IPlayerAction action = _action;
                // The slot is cleared before Complete, so code resumed by the completed task can
                // queue a new action without that action being cleared afterwards.
                _action = null;
                action.Complete();
            }
        }

        protected void RunAction()
        {
            // Executes on the calling thread; any status other than WaitingToRun makes this a
            // no-op, so a repeated call cannot rerun an action.
            if (_action?.Status == ActionStatus.WaitingToRun)
            {
                _action.Execute();
            }
        }

        protected void SendDocumentName(string name)
        {
            SendToSubscribers?.Invoke(this, new DocumentNameEvent()
            {
                DocumentName = name
            });
        }

        protected void RemoveWaitingAction()
        {
            if (HasActionWaiting())
            {
                // Faults the caller's task with a dismissal message before clearing, so an
                // awaiting caller gets an exception instead of waiting forever; running or
                // finished actions are not touched.
                _action.SetException("Waiting action dismissed");
                _action = null;
            }
        }

        #endregion
    }
}
