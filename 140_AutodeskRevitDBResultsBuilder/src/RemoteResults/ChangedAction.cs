namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// What a provider reports through its ResultsPackageChanged event.
    /// </summary>
    public enum ChangedAction
    {
        Added,
        Removed,
        Changed,
        ProviderStatus,
        AsyncGetDone,
        AsyncLoadDone,
        AsyncQueryDone,
        AsyncUpdateDone
    }
}
