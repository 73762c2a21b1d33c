// Stand-in for the central-model server's data contracts: ModelDataResourceMetadata, what the server records about a stored resource.
namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model
{
    public class ModelDataResourceMetadata
    {
    }
}
