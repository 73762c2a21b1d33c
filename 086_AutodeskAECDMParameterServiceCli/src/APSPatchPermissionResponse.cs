/*
 * Holds the result returned by the group and collection permission-patch calls: a success flag
 * plus a message.
 */
namespace Autodesk.AECDM.ParameterServiceClient.Abstractions
{
    public class APSPatchPermissionResponse
    {
        public bool IsPatched { get; set; }
        public string Message { get; set; }

        public APSPatchPermissionResponse(bool isPatched, string message)
        {
            IsPatched = isPatched;
            Message = message;
        }
    }
}
