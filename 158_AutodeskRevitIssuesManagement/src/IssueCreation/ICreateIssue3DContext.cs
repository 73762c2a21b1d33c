namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Used to pass all the information about an issue to be created at a 3d location to the IssueCreationSequencer for processing
/// during the issue creation process.
///
/// The context can be used to create the accIssueBase and accIssuepushpin for posting to ACC
/// for issue creation.
/// </summary>
public interface ICreateIssue3DContext: ICreateIssueContext
{
    /// <summary>
    /// Null when no published viewable matches the picked view.
    /// </summary>
    string? PickedViewableGuid { get; }
    /// <summary>
    /// Null when the user picked nothing.
    /// </summary>
    IPicked3DReference? PickedReference { get; }
}
