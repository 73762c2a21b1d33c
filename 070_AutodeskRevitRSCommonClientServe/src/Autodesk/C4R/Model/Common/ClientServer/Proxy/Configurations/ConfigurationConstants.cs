/*
 * Shared string keys for reading the proxy configuration: attribute and element names, section
 * names, the section group name and circuit breaker setting keys. A reader finds a section by
 * these names and then reads properties from its elements. A value changed here must still match
 * the names used in the configuration it reads.
 */
namespace Autodesk.C4R.Model.Common.ClientServer.Proxy.Configurations {
    #region Namespace(Constants) ====================================================
    /// <summary>
    /// Internal, so these keys are visible only inside this assembly.
    /// </summary>
    internal static class ConfigurationConstants {

        #region Property ============================================================
        /// <summary>
        /// Attribute and element names are in camel case, and singular and plural pairs such as
        /// endpoint and endpoints are separate keys.
        /// </summary>
        public const string BucketProperty = "bucket";
        public const string CircuitBreakersProperty = "circuitBreakers";
        public const string CircuitBreakerProperty = "circuitBreaker";
        public const string ConstantsProperty = "constants";
        public const string ConstantProperty = "constant";
        public const string CredentialProperty = "credential";
        public const string CredentialsProperty = "credentials";
        public const string EndpointProperty = "endpoint";
        public const string EndpointsProperty = "endpoints";
        public const string HostProperty = "host";
        public const string KeyProperty = "key";
        public const string NameProperty = "name";
        public const string PathProperty = "path";
        public const string PathsProperty = "paths";
        public const string PortProperty = "port";
        public const string RegionProperty = "region";
        public const string SchemeProperty = "scheme";
        public const string SecretProperty = "secret";
        public const string TypeProperty = "type";
        public const string ValueProperty = "value";
        #endregion

        #region Element =============================================================
        /// <summary>
        /// Section names all end in Settings except UnitySection, which is a bare name.
        /// </summary>
        public const string CircuitBreakerSection = "circuitBreakerSettings";
        public const string CredentialsSection = "credentialsSettings";
        /// <summary>
        /// The section for configurating endpoint.
        /// </summary>
        public const string EndpointsSection = "endpointSettings";
        public const string PathSection = "pathSettings";
        public const string GeneralSection = "generalSettings";

        public const string UnitySection = "unity";
        /// <summary>
        /// The section group name for all BCG related configurations sections.
        /// </summary>
        public const string SectionGroupName = "bcg";
        #endregion

        #region Circuit breaker =====================================================
        /// <summary>
        /// Circuit breaker keys use kebab case, unlike the camel case names above, so none of them
        /// can share a spelling with a property key.
        /// </summary>
        public const string DurationOfBreak = "duration-of-break";
        public const string FailureThreshold = "failure-threshold";
        public const string MaxConcurrentExecutions = "max-concurrent";
        public const string MaxQueuedExecutions = "max-queued";
        public const string SamplingWindow = "sampling-window";
        public const string MinimumThroughput = "minimum-throughput";
        #endregion
    }
    #endregion
}
