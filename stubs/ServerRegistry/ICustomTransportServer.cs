// Stand-in for the assistant's server registry library: ICustomTransportServer, an MCP server reached through its own transport.
using System.Threading.Tasks;

namespace Autodesk.Assistant.ServerRegistry
{
    public interface ICustomTransportServer
    {
        /// <summary>Sends one JSON-RPC message and returns the server's reply line.</summary>
        Task<string> SendRequestToServerAsync(string jsonRpc);
    }
}
