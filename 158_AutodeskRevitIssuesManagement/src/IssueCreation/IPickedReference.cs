namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Used in the context to define which element was picked when creating an issue.
/// </summary>
public interface IPickedReference
{
    /// <summary>
    /// Unique id of the picked element.
    /// </summary>
    string ElementUniqueId { get; }
}
