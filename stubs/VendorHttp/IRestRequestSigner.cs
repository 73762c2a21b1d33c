// Stand-in for the vendor HTTP framework: IRestRequestSigner, signs each request and renews its credential.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Http
{
    public interface IRestRequestSigner
    {
        /// <summary>Sets the request's credential (e.g. its Authorization header).</summary>
        Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken);

        /// <summary>Called once when the service answers 401; true: the credential was renewed, sign and send again.</summary>
        Task<bool> RefreshAsync(CancellationToken cancellationToken);
    }
}
