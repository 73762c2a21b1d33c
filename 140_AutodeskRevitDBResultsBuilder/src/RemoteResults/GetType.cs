namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Which descriptors a provider is asked for.
    /// </summary>
    public enum GetType
    {
        All
    }
}
