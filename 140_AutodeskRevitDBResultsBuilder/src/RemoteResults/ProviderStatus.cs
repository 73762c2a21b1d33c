namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Whether a provider can be asked for results.
    /// </summary>
    public enum ProviderStatus
    {
        Available,
        Accessible,
        Inaccessible
    }
}
