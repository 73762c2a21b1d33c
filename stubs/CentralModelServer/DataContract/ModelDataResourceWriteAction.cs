// Stand-in for the central-model server's data contracts: ModelDataResourceWriteAction, what a write does with a resource.
namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model
{
    public enum ModelDataResourceWriteAction
    {
        Commit,
        Preserve
    }
}
