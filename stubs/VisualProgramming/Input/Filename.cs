// Stand-in for the visual-programming host's node types: Filename.
namespace CoreNodeModels.Input
{
    public class Filename : FileSystemBrowser
    {
    }
}
