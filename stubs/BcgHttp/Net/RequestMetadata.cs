// Stand-in for the older server clients' HTTP base library: RequestMetadata, the id a request is traced by.
namespace Autodesk.Bcg.Net.Http
{
    public class RequestMetadata
    {
        public string CorrelationId { get; set; }
    }
}
