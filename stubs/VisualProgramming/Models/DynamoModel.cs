// Stand-in for the visual-programming host's model (its model class).
using System;
using Dynamo.Graph.Workspaces;
using Dynamo.Logging;
using Dynamo.Scheduler;

namespace Dynamo.Models
{
    public class DynamoModel
    {
        public enum DynamoModelState
        {
            NotStarted,
            Running
        }

        public static bool IsTestMode { get; set; }

        public bool CLIMode { get; set; }

        public DynamoModelState State { get; set; } = DynamoModelState.Running;

        public WorkspaceModel CurrentWorkspace { get; set; }

        public DynamoScheduler Scheduler { get; } = new DynamoScheduler();

        public DynamoLogger Logger { get; } = new DynamoLogger();

        /// <summary>Raised when the model needs work run on the UI thread.</summary>
        public event Action<Action> RequestDispatcherBeginInvoke;

        public void OnRequestDispatcherBeginInvoke(Action action)
        {
            if (RequestDispatcherBeginInvoke != null)
                RequestDispatcherBeginInvoke(action);
            else
                action();
        }

        /// <summary>Opens a graph file as the home workspace; graphs run only when asked to.</summary>
        public void OpenFileFromPath(string path, bool forceManualExecutionMode = false)
        {
            CurrentWorkspace = HomeWorkspaceModel.Load(path);
        }

        public void ShutDown(bool shutdownHost)
        {
            CurrentWorkspace = null;
            State = DynamoModelState.NotStarted;
        }
    }
}
