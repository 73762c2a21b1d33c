namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Handler of ResultsProvidersManager.ProviderUnRegistered.
    /// </summary>
    public delegate void ProviderUnRegistered(object sender, ProvidersManagerEventArgs e);
}
