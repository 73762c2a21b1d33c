namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// What a measurement belongs to; stored as an int, so the order of the members must stay fixed.
    /// </summary>
    public enum MeasurementResultType
    {
        Bar,
        Surface,
        Domain,
        Lines,
        LineSurface,
        Surfaces,
        Vector,
        VectorBar,
        VectorSurface
    }
}
