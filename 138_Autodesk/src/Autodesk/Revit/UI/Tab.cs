namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The host's own ribbon tabs that add-ins may put panels on.
    /// </summary>
    public enum Tab
    {
        AddIns,
        Analyze
    }
}
