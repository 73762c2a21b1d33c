namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Kinds of analysis a package holds.
    /// </summary>
    [System.Flags]
    public enum ResultsPackageTypes
    {
        None = 0,
        Static = 1,
        All = Static
    }
}
