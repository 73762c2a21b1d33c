using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// Provides constants and methods for managing debug modes related to AECDM Transmitter.
    /// </summary>
    /// <remarks>This class defines a set of predefined debug modes and utility methods to check if specific
    /// debug modes are enabled. The debug modes are used to control testing, logging, and feature toggling within the
    /// AECDM Transmitter module.</remarks>
    public static class AECDMDebugModes
    {
        /// <summary>
        /// "TestFailAECDMCustomParameter"
        /// used to forcefully fail the AECDM custom parameter collection 
        /// </summary>
        public const string TestFailAECDMCustomParameter = "TestFailAECDMCustomParameter";

        /// <summary>
        /// "DisableAECDMCustomParameter"
        /// used to forcefully disable the AECDM custom parameter collection
        /// </summary>
        public const string DisableAECDMCustomParameter = "DisableAECDMCustomParameter";

        /// <summary>
        /// "DisableAECDMTransmitter"
        /// used to forcefully disable AECDM transmission
        /// </summary>
        public const string DisableAECDMTransmitter = "DisableAECDMTransmitter";

        /// <summary> 
        /// "SkipDocsFccToggleCheck"
        /// Used to skip the DOCS FCC toggle check for AECDM transmission, allowing transmission to proceed without checking the toggle status.
        /// </summary> 
        public const string SkipDocsFccToggleCheck = "SkipDocsFccToggleCheck";

        /// <summary>
        /// "KeepAECDMTransmitterLocalPayload"
        /// used to keep local AECDM payload after transmission upload
        /// </summary>
        public const string KeepAECDMTransmitterLocalPayload = "KeepAECDMTransmitterLocalPayload";

        /// <summary>
        /// "GenerateAECDMPayloadFailure"
        /// used to forcefully fail the AECDM payload generation
        /// </summary>
        public const string GenerateAECDMPayloadFailure = "GenerateAECDMPayloadFailure";

        /// <summary>
        /// "UploadAECDMPayloadFailure"
        /// used to forcefully fail the AECDM payload upload
        /// </summary>
        public const string UploadAECDMPayloadFailure = "UploadAECDMPayloadFailure";

        /// <summary>
        /// "VerboseAECDMTransmitterLogging"
        /// used to enable verbose AECDM transmitter logging
        /// </summary>
        public const string VerboseAECDMTransmitterLogging = "VerboseAECDMTransmitterLogging";

        /// <summary>
        /// "DisableAECDMGeometryComponent"
        /// used to disable AECDM Geometry Component
        /// </summary>
        public const string DisableAECDMGeometryComponent = "DisableAECDMGeometryComponent";

        /// <summary>
        /// "EnableAECDMAnalyticalModelComponent"
        /// used to enable AECDM Analytical Model Component
        /// </summary>
        public const string EnableAECDMAnalyticalModelComponent = "EnableAECDMAnalyticalModelComponent";

        /// <summary>
        /// "DisableAECDMGeolocationComponent"
        /// used to disable AECDM Geolocation Component
        /// </summary>
        public const string DisableAECDMGeolocationComponent = "DisableAECDMGeolocationComponent";

        /// <summary>
        /// "DisableAECDMScenarioModelComponent"
        /// used to disable AECDM Scenario Model Component
        /// </summary>
        public const string DisableAECDMScenarioModelComponent = "DisableAECDMScenarioModelComponent";

        /// <summary>
        /// Determines whether the "TestFailAECDMCustomParameter" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "TestFailAECDMCustomParameter" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsTestFailAECDMCustomParameterEnabled()
        {
            return IsEnabled(TestFailAECDMCustomParameter);
        }

        /// <summary>
        /// Determines whether the "DisableAECDMCustomParameter" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "DisableAECDMCustomParameter" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsDisableAECDMCustomParameterEnabled()
        {
            return IsEnabled(DisableAECDMCustomParameter);
        }

        /// <summary>
        /// Determines whether the "DisableAECDMTransmitter" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "DisableAECDMTransmitter" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsDisableAECDMTransmitterEnabled()
        {
            return IsEnabled(DisableAECDMTransmitter);
        }

        /// <summary>
        /// Determines whether the "SkipDocsFccToggleCheck" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "SkipDocsFccToggleCheck" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsSkipDocsFccToggleCheckEnabled()
        {
            return IsEnabled(SkipDocsFccToggleCheck);
        }

        /// <summary>
        /// Determines whether the "KeepAECDMTransmitterLocalPayload" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "KeepAECDMTransmitterLocalPayload" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsKeepAECDMTransmitterLocalPayloadEnabled()
        {
            return IsEnabled(KeepAECDMTransmitterLocalPayload);
        }

        /// <summary>
        /// Determines whether the "GenerateAECDMPayloadFailure" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "GenerateAECDMPayloadFailure" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsGenerateAECDMPayloadFailureEnabled()
        {
            return IsEnabled(GenerateAECDMPayloadFailure);
        }

        /// <summary>
        /// Determines whether the "UploadAECDMPayloadFailure" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "UploadAECDMPayloadFailure" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsUploadAECDMPayloadFailureEnabled()
        {
            return IsEnabled(UploadAECDMPayloadFailure);
        }

        /// <summary>
        /// Determines whether the "VerboseAECDMTransmitterLogging" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "VerboseAECDMTransmitterLogging" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsVerboseAECDMTransmitterLoggingEnabled()
        {
            return IsEnabled(VerboseAECDMTransmitterLogging);
        }

        /// <summary>
        /// Determines whether the "DisableAECDMGeometryComponent" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "DisableAECDMGeometryComponent" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsDisableAECDMGeometryComponentEnabled()
        {
            return IsEnabled(DisableAECDMGeometryComponent);
        }

        /// <summary>
        /// Determines whether the "EnableAECDMAnalyticalModelComponent" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "EnableAECDMAnalyticalModelComponent" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsEnableAECDMAnalyticalModelComponentEnabled()
        {
            return IsEnabled(EnableAECDMAnalyticalModelComponent);
        }

        /// <summary>
        /// Determines whether the "DisableAECDMGeolocationComponent" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "DisableAECDMGeolocationComponent" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsDisableAECDMGeolocationComponentEnabled()
        {
            return IsEnabled(DisableAECDMGeolocationComponent);
        }

        /// <summary>
        /// Determines whether the "DisableAECDMScenarioModelComponent" debug mode is enabled.
        /// </summary>
        /// <returns><see langword="true"/> if the "DisableAECDMScenarioModelComponent" debug mode is enabled; otherwise, <see
        /// langword="false"/>.</returns>
        public static bool IsDisableAECDMScenarioModelComponentEnabled()
        {
            return IsEnabled(DisableAECDMScenarioModelComponent);
        }

        /// <summary>
        /// Determines whether the specified debug mode is enabled for the current application.
        /// </summary>
        /// <param name="debugMode">The name of the debug mode to check. This value cannot be null or empty.</param>
        /// <returns><see langword="true"/> if the specified debug mode is enabled; otherwise, <see langword="false"/>.</returns>
        private static bool IsEnabled(string debugMode)
        {
            // Every switch in this class goes through this single Revit application check, so all
            // switches are read on each call and not cached.
            return Application.IsDebugModeSet(debugMode);
        }
    }
}
