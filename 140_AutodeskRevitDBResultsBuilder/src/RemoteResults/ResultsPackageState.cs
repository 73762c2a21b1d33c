namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Loading state of a provider's package.
    /// </summary>
    public enum ResultsPackageState
    {
        New,
        Loading,
        Loaded
    }
}
