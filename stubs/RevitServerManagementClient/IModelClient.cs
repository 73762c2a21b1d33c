// Stand-in for the older model-management server's client: IModelClient, the model requests.
using System.Threading.Tasks;
using Autodesk.RevitServer.Management.Client.ObjectModel;

namespace Autodesk.RevitServer.Management.Client
{
    public interface IModelClient
    {
        Task<Model> Get(ModelRequest request);
    }
}
