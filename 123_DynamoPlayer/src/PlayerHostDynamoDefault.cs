/*
 * Default host that drives the action loop on a WPF Dispatcher. The constructor picks the
 * dispatcher: the current thread's in CLI mode, otherwise the main window's, or one captured later
 * through Dynamo's dispatcher callback. Each execution event posts OnExecute at idle priority, and
 * OnExecute keeps reposting itself while an action is stored.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Dynamo.Models;
using Dynamo.Graph.Nodes;

namespace DynamoPlayer
{
    public sealed class PlayerHostDynamoDefault : PlayerHostDynamo
    {
        private readonly Action _executionEvent;


        public PlayerHostDynamoDefault(DynamoModel dynamoModel, IDynamoPlayerLogger<PlayerHostDynamo> logger) : base(dynamoModel, logger)
        {
            _executionEvent += this.OnExecute;
            // With no model, the dispatcher is never set, so RaiseExecutionEvent only logs errors.
            if (DynamoModel == null)
            {
                Logger.LogError("Invalid dynamo default host configuration");
                return;
            }

            if (dynamoModel.CLIMode)
            {
                View3d = RenderUtils.SetUpHelix3DView(dynamoModel);
            }

            if(dynamoModel.CLIMode)
            {
                ExecutionThread = Dispatcher.CurrentDispatcher;
            }
            else
            {
                ExecutionThread = Application.Current?.MainWindow?.Dispatcher;
            }

            if (ExecutionThread == null)
            {
                // Fallback: the dispatcher is captured from whichever thread Dynamo runs this
                // callback on.
                DynamoModel.OnRequestDispatcherBeginInvoke(() =>
                {
                    ExecutionThread = Dispatcher.CurrentDispatcher;
                });
            }
        }

        public Dispatcher ExecutionThread { get; set; }


        protected override void RaiseExecutionEvent()
        {
            if (ExecutionThread != null)
            {
                ExecutionThread.BeginInvoke(DispatcherPriority.ApplicationIdle, _executionEvent);
            }
            else
            {
                Logger.LogError("Missing execution thread in dynamo default host configuration");
            }
        }

        private void OnExecute()
        {
            if (HasAction())
            {
                // Trace: a queued action is executed on one pass. On a later pass with Dynamo
                // idle, it is completed and removed, and the next pass finds no action and stops
                // reposting. While Dynamo is busy, each pass only reposts.
                if (!IsDynamoModelBusy())
                {
                    RemovePlayerItemInProgress();
                    RunAction();
                }

                RaiseExecutionEvent();
            }
        }

    }
}
