using System;

namespace Autodesk.AecDataService.Sdk
{
    /// <summary>
    /// Contains constants and static values for the AEC Data Service SDK configuration.
    /// </summary>
    public static class SdkConfiguration
    {
        /// <summary>
        /// Gets the base path for AEC Data Service API endpoints.
        /// This is the fixed general path that applies to all environments.
        /// </summary>
        public const string BasePath = "/aecds";

        /// <summary>
        /// Gets the base path for AEC Data Service API endpoints.
        /// This is the fixed general path that applies to all environments.
        /// </summary>
        /// <returns>The general base path "/aecds"</returns>
        public static string GetBasePath() => BasePath;

        /// <summary>
        /// Gets the complete base URL for AEC Data Service API endpoints.
        /// Combines the base path with the specified environment.
        /// </summary>
        /// <param name="environment">The AEC Data Service environment (defaults to Production)</param>
        /// <returns>The complete base URL including environment-specific host and path</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when an unknown enum value is provided</exception>
        public static string GetBaseUrl(AecDataServiceEnvironment environment = AecDataServiceEnvironment.Production)
        {
            // QA shares the staging host and differs only by the "-qa" path suffix. Every URL ends
            // in "/" so relative paths such as "alpha/v2/..." resolve under "/aecds/" and do not
            // replace its last segment. An enum value outside the three cases, such as a cast
            // integer, throws.
            return environment switch
            {
                AecDataServiceEnvironment.Production => $"https://developer.api.autodesk.com{BasePath}/",
                AecDataServiceEnvironment.Staging => $"https://developer-stg.api.autodesk.com{BasePath}/",
                AecDataServiceEnvironment.QA => $"https://developer-stg.api.autodesk.com{BasePath}-qa/",
                _ => throw new ArgumentOutOfRangeException(nameof(environment))
            };
        }
    }

}
