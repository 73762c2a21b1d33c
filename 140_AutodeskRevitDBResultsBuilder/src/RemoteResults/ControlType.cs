namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Whether a provider answers at once or later through its ResultsPackageChanged event.
    /// </summary>
    public enum ControlType
    {
        Sync,
        Async
    }
}
