// Stand-in for the older server clients' HTTP base library: RestServiceResponse, a service's answer with its status and the request it answers.
using System.Net;
using Autodesk.Bcg.Net.Http;

namespace Autodesk.Bcg
{
    public class RestServiceResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        public bool IsSuccessStatusCode => (int)StatusCode >= 200 && (int)StatusCode < 300;

        public IRequest Request { get; set; }
    }
}
