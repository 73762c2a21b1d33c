// Stand-in for the older model-management server's client: ModelAction, what a model request does.
namespace Autodesk.RevitServer.Management.Client
{
    public enum ModelAction
    {
        Get
    }
}
