// Stand-in for the older server clients' HTTP base library: SignRequestMethod, the caller's request signer.
using System.Net.Http.Headers;

namespace Autodesk.Bcg.Net.Http
{
    public delegate AuthenticationHeaderValue SignRequestMethod(IRequest request);
}
