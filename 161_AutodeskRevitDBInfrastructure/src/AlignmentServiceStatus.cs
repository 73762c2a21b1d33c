namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// Result of an alignment query.
    /// </summary>
    internal enum AlignmentServiceStatus
    {
        OK = 0,
        Failed = 1,
        OutOfRange = 2
    }
}
