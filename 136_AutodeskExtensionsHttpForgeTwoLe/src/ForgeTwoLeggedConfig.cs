/*
 * Settable configuration for the token manager, which reads AccessKey, Secret, SecretFallback,
 * Scope and Region from this instance on each token refresh.
 */
using Autodesk.Extensions.Http.ForgeOAuth;

namespace Autodesk.Extensions.Http.ForgeTwoLegged
{
    /// <summary>
    /// Autodesk Forge two-legged OAuth support: configuration.
    /// </summary>
    public sealed class ForgeTwoLeggedConfig : IForgeTwoLeggedConfig
    {

        public string AccessKey { get; set; }
        public string Secret { get; set; }

        public string SecretFallback { get; set; }

        public string Scope { get; set; }

        public string Region { get; set; }
    }
}
