namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// Both defaults apply to a plain new instance: sync is deferred and the disconnect check runs
/// unless set otherwise.
/// </summary>
public sealed class SyncWithScenarioOptions
{
    /// <summary>
    /// Whether to immediately synchronize with the scenario after the command is executed.
    /// Default is false.
    /// </summary>
    public bool SyncImmediately { get; set; }

    /// <summary>
    /// Whether to check if the command's output causes the model to disconnect from the scenario.
    /// Default is true.
    /// </summary>
    public bool CheckDisconnect { get; set; } = true;
}
