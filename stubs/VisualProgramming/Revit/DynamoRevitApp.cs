// Stand-in for the visual-programming host's CAD-host add-in: DynamoRevitApp; its button is enabled while no graph editor session runs, as here.
namespace Dynamo.Applications
{
    public class DynamoRevitApp
    {
        public static bool DynamoButtonEnabled { get; set; } = true;
    }
}
