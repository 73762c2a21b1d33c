namespace Autodesk.AspNetCore.Security
{
    /// <summary>
    /// Constants class defining common error messages.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Error text indicating that the client has not been authorized to
        /// use the api.
        /// </summary>
        public const string GATEWAY_NOT_AUTHORIZED =
            "The call did not come from an authorized gateway.";

        /// <summary>
        /// Error text indicating that the user has not been authenticated
        /// by the identity management service.
        /// </summary>
        public const string USER_NOT_AUTHORIZED = "The user was not authenticated by apigee.";
    }
}
