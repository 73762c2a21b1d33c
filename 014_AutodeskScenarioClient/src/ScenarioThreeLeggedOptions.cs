/*
 * Adds the two desktop token delegates that the three-legged registration requires and passes to
 * the request signer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.ScenarioClient
{
    public class ScenarioThreeLeggedOptions : ScenarioOptions
    {
        public Func<CancellationToken, Task<string>> DesktopTokenProvider { get; set; }
        public Action DesktopTokenInvalidate { get; set; }
    }
}
