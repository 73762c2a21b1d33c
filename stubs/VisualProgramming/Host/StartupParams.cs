// Stand-in for the visual-programming host's extension interface: StartupParams.
namespace Dynamo.Extensions
{
    public class StartupParams
    {
    }
}
