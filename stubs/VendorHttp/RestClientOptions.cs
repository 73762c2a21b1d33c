// Stand-in for the vendor HTTP framework: RestClientOptions, where a client sends and how it signs.
namespace Autodesk.Http
{
    public class RestClientOptions : PipelineOptions
    {
        public AuthorizationOptions Authorization { get; set; } = new AuthorizationOptions();

        /// <summary>Most connections open at once to the host; 0: no limit.</summary>
        public int ConnectionLimit { get; set; }
    }
}
