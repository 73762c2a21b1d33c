using System;
using System.Threading.Tasks;
using Dynamo.Graph.Workspaces;
using Dynamo.Models;

namespace DynamoPlayer
{
    /// <summary>
    /// The host application as the player sees it: its model, and a way to run work on the host's
    /// own thread.
    /// </summary>
    public interface IPlayerHost
    {
        DynamoModel DynamoModel { get; }

        HomeWorkspaceModel CurrentWorkspace { get; }

        DynamoModel.DynamoModelState GetDynamoModelState();

        Task<TReturnType> RunAction<TReturnType>(Func<TReturnType> action, bool requiresUI = false);

        Task RunAction(Action action, bool requiresUI = false);

        void HandleHostShutdown();
    }

    public interface IPlayerAction
    {
        ActionStatus Status { get; set; }

        bool RequiresUI { get; }

        void Execute();

        void Complete();

        void SetException(string message);
    }

    public enum ActionStatus
    {
        Created,
        WaitingToRun,
        Running,
        RanToCompletion
    }
}
