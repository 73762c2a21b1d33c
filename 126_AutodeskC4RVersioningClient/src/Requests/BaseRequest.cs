/*
 * Base for the versioning requests, adding impersonation ids and a request id.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using Autodesk.Http;

    public class BaseRequest : RestRequest
    {
        public string ImpersonatedClientId { get; set; }
        public string ImpersonatedUserId { get; set; }
        public string RequestId { get; set; }
    }
}
