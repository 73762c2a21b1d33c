namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// What a provider is asked to update.
    /// </summary>
    public enum UpdateType
    {
        ResultsStatus
    }
}
