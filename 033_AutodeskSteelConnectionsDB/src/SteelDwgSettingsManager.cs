namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The switches of the steel drawing link for the session: model audits, reporting of the steel engine's
  /// assertions, and delayed connection calculation run out of process. All are off until turned on.
  /// </summary>
  internal class SteelDwgSettingsManager
  {
    internal static SteelDwgSettingsManager Instance { get; } = new SteelDwgSettingsManager();

    /// <summary>Audit the steel model against the CAD document after loads and transactions.</summary>
    internal bool EnableAudit { get; set; }

    /// <summary>Post the steel engine's assertions and assertion stack traces as debug information.</summary>
    internal bool EnableErrorMessages { get; set; }

    internal bool UsingOutOfProcessMechanismForDelayedCalculation { get; set; }
  }
}
