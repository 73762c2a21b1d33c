namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Handler of a provider's ResultsPackageChanged event.
    /// </summary>
    public delegate void ResultsChanged(object sender, ResultsChangedEventArgs e);
}
