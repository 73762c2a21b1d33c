// Stand-in for the model extractor program's libraries: WorkerEnvironment, the worker's environment and its service credentials (none here).
using RevitExtractor.Interop;

namespace Autodesk.ExtractorUtility
{
    public static class WorkerEnvironment
    {
        public static EnvironmentCode CurrentEnvironmentCode { get; set; } = EnvironmentCode.Dev;
        public static string CredentialKey => "";
        public static string CredentialSecret => "";
        public static string CredentialSecretFallback => "";
    }
}
