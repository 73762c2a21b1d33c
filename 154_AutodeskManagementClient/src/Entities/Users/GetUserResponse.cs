/*
 * Result of GetUserAsync, carrying the user id and two boolean authorization flags.
 */
using Autodesk.Http;

namespace Autodesk.Management.Client.Entities.Users
{
    public class GetUserResponse : RestResponse
    {
        public string Id { get; set; }
        public bool IsAuthorized { get; set; }
        public bool IsAuthorizedWithSingleUserCloudModels { get; set; }
    }
}
