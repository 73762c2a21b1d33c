using Autodesk.Extensions.Http.ForgeOAuth;

namespace Autodesk.Extensions.Http.ForgeTwoLegged
{
    /// <summary>
    /// Autodesk Forge two-legged OAuth support: configuration.
    /// </summary>
    public interface IForgeTwoLeggedConfig
    {
        /// <summary>
        /// Gets the access key.
        /// </summary>
        string AccessKey { get; }

        /// <summary>
        /// Gets the secret for the integration.
        /// </summary>
        string Secret { get; }

        /// <summary>
        /// Gets an alternative secret for the integration; current used only in Forge API 15-minutes grace period for key rotation.
        /// </summary>
        string SecretFallback { get; }

        /// <summary>
        /// Gets the scope (a space-delimited <c>string</c> collection of case-sensitive API permissions); if the value is <c>null</c> then all API scopes from the Custom Integration are requested.
        /// </summary>
        string Scope { get; }

        /// <summary>
        /// Gets the expected region (US or Europe); if <c>null</c> then US is used.
        /// </summary>
        string Region { get; }


    }
}
