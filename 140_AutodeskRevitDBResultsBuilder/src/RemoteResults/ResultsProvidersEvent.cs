namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Handler of ResultsProvidersEventsManager.ProviderEvent.
    /// </summary>
    public delegate void ResultsProvidersEvent(object sender, ResultsProviderEventArgs e);
}
