namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Reports the results service's steps with providers to listeners.
    /// </summary>
    public static class ResultsProvidersEventsManager
    {
        public static event ResultsProvidersEvent ProviderEvent;

        public static void RaiseResultsProviderEvent(ResultsProviderEventArgs e)
        {
            ProviderEvent?.Invoke(null, e);
        }
    }
}
