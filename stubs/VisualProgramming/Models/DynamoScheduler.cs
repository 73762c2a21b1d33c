// Stand-in for the visual-programming host's scheduler (its scheduler class).
namespace Dynamo.Scheduler
{
    /// <summary>Graphs are evaluated synchronously by HomeWorkspaceModel.Run, so no task is ever left pending.</summary>
    public class DynamoScheduler
    {
        public bool HasPendingTasks => false;

        public bool HasTaskInProgress => false;
    }
}
