namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// How a provider's package gets its results: loaded whole, or queried for the elements and results asked.
    /// </summary>
    public enum ResultsPackageProviderType
    {
        ResultsProvider,
        Queryable
    }
}
