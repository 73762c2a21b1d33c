namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Units system the results are read in.
    /// </summary>
    public enum UnitsSystem
    {
        Unknown,
        Metric,
        Imperial,
        Field,
        SI,
    }
}
