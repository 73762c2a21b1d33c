namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Status of a package's results; stored as an int.
    /// </summary>
    public enum ResultsStatus
    {
        Unknown,
        Succeeded,
        Interim,
        OutOfDate,
        InProgress,
    }
}
