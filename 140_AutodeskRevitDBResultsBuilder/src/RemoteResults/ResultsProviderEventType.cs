namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Steps of the results service's work with providers, reported to listeners.
    /// </summary>
    public enum ResultsProviderEventType
    {
        BeginSequence,
        EndSequence,
        PreGet,
        PostGet,
        PreLoad,
        PostLoad,
        LoadStarted,
        LoadDone,
        QueryBegins,
        QueryEnds,
        QueryDone,
        UpdateDone,
        DescriptorsChanged,
        PreProviderAction,
        PostProviderAction,
        Error
    }
}
