// Stand-in for the vendor's data-management client: ForgeDmThreeLeggedOptions, where the client sends and the user token it signs with.
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Forge.Dm.Client
{
    public class ForgeDmThreeLeggedOptions
    {
        public RestClientOptions RestClientOptions { get; set; } = new RestClientOptions();

        /// <summary>Gives the desktop user's current access token.</summary>
        public Func<CancellationToken, Task<string>> DesktopTokenProvider { get; set; }

        /// <summary>Called when the service rejects the token, before it is asked for again.</summary>
        public Action DesktopTokenInvalidate { get; set; }
    }
}
