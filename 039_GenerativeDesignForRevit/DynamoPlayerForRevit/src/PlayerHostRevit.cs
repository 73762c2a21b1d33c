using Dynamo.Models;
using DynamoPlayer;

namespace DynamoPlayerForRevit
{
    /// <summary>
    /// The player's host inside the CAD host: an action waits until the host's next idle time,
    /// when RunPendingAction completes the previous one and runs it.
    /// </summary>
    public sealed class PlayerHostRevit : PlayerHostDynamo
    {
        public PlayerHostRevit(DynamoModel dynamoModel, IDynamoPlayerLogger<PlayerHostDynamo> logger) : base(dynamoModel, logger)
        {
        }

        /// <summary>Nothing to wake: the host's idle loop calls RunPendingAction.</summary>
        protected override void RaiseExecutionEvent()
        {
        }

        public void RunPendingAction()
        {
            if (HasAction() && !IsDynamoModelBusy())
            {
                RemovePlayerItemInProgress();
                RunAction();
                RemovePlayerItemInProgress();
            }
        }
    }
}
