// Stand-in for the central-model server's data contracts: ServiceModelSessionToken, a client's session with the server.
namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.SessionToken
{
    public class ServiceModelSessionToken
    {
    }
}
