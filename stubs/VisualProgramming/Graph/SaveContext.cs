// Stand-in for the visual-programming host's graph serialization: SaveContext.
namespace Dynamo.Graph
{
    public enum SaveContext
    {
        File,
        Copy
    }
}
