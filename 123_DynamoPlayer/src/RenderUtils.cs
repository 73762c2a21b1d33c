using Dynamo.Controls;
using Dynamo.Models;

namespace DynamoPlayer
{
    public static class RenderUtils
    {
        /// <summary>A headless host has no window with a 3D view, so the player makes its own.</summary>
        public static Watch3DView SetUpHelix3DView(DynamoModel dynamoModel) => new Watch3DView();
    }
}
