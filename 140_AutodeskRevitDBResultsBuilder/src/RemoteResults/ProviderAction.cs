namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Actions the results service asks a provider for.
    /// </summary>
    public enum ProviderAction
    {
        BreakAsyncAll,
        ProviderResultsInvalidation
    }
}
