// Stand-in for the visual-programming host's evaluation engine: EngineController (graphs are run by HomeWorkspaceModel.Run here).
namespace Dynamo.Engine
{
    public class EngineController
    {
    }
}
