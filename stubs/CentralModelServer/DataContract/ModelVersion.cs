// Stand-in for the central-model server's data contracts: ModelVersion, a version of a central model.
namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model
{
    public class ModelVersion
    {
    }
}
