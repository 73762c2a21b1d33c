// Stand-in for the central-model server's data contracts: ModelDataAccessToken, the token a model access is granted under.
namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.ModelAccess
{
    public class ModelDataAccessToken
    {
    }
}
