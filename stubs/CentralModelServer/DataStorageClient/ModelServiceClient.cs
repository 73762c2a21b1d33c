// Stand-in for the central-model server's storage client: ModelServiceClient, the connection to the model service.
namespace DataStorageClient
{
    public class ModelServiceClient
    {
    }
}
