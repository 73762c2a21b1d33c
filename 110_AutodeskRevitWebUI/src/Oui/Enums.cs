namespace Autodesk.Revit.WebUI.Oui;

/// <summary>
/// Represents OUI microApp host environment.
/// This specifies which OUI public asset server the microApp should use
/// </summary>
public enum OuiHostEnv
{
    /// <summary>
    /// Unspecified, can match local config for unspecified env names
    /// </summary>
    None = 0,

    /// <summary>
    /// Host Development Environment
    /// </summary>
    Dev,

    /// <summary>
    /// Host Staging Environment
    /// </summary>
    Stg,

    /// <summary>
    /// Host Production Environment
    /// </summary>
    Prd,

    /// <summary>
    /// The local host
    /// </summary>
    LocalHost
}

/// <summary>
/// Represents OUI microApp Framework log levels
/// This configures the microApp framework logging verbosity.
/// Therefore, microApp should honor this setting.
/// </summary>
public enum OuiLogLevel
{
    /// <summary>
    /// Disable logging
    /// </summary>
    None = 0,
    /// <summary>
    /// Log errors only
    /// </summary>
    Error,
    /// <summary>
    /// Log warnings and errors
    /// </summary>
    Warn,
    /// <summary>
    /// Log info, warnings and errors
    /// </summary>
    Info,
    /// <summary>
    /// Log debug, info, warnings and errors
    /// </summary>
    Debug,
    /// <summary>
    /// Log all
    /// </summary>
    Trace
}

/// <summary>
/// ToString().ToLower() produces the query value, so renaming a member changes what the page
/// receives.
/// </summary>
public enum OuiPlatform
{
    Web,
    Windows,
    MacOS,
    Android,
    IOS
}
