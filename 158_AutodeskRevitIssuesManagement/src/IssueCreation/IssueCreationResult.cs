namespace Autodesk.Revit.Issues.Management.IssueCreation
{
    /// <summary>
    /// Values representing the outcomes of operations involved in user issue creation.
    /// </summary>
    public enum IssueCreationResult
    {
        /// <summary>
        /// Snapshot failure is kept apart from full failure because the issue can still exist.
        /// </summary>
        Success,
        Failure,
        SnapshotFailed,
        Cancelled
    }
}
