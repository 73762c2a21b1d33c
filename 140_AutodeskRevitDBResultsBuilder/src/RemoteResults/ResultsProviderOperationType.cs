namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Asynchronous operations of results providers that callers count.
    /// </summary>
    public enum ResultsProviderOperationType
    {
        GetBlockModelsFunc,
        GetResultsFunc
    }
}
