namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Whether a measurement has values per load case; stored as an int.
    /// </summary>
    public enum MeasurementDependencyType
    {
        Unknown,
        LoadCaseDependent,
        LoadCaseIndependent,
        Any,
        Analytical,
        Envelope,
        Global,
    }
}
