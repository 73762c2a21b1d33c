namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// What happened to the descriptors of a document.
    /// </summary>
    public enum ResultsDescriptorsChangedAction
    {
        Added,
        Removed,
        Changed
    }
}
