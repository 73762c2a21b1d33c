/*
 * Request for GetUserAsync; the user id travels in the x-ads-ctx-user header, not the path.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client.Entities.Users
{
    public class GetUserRequest : RestRequest
    {
        [MarshalHeader(HeaderName = "x-ads-ctx-user")]
        public string Id { get; set; }
    }
}
