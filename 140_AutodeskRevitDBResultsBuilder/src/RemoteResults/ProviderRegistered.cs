namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Handler of ResultsProvidersManager.ProviderRegistered.
    /// </summary>
    public delegate void ProviderRegistered(object sender, ProvidersManagerEventArgs e);
}
