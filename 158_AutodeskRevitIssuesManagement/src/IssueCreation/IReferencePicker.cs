using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.IssueCreation;
/// <summary>
/// Handles the picking of geometry in the current ACC Issues 3d view when creating an issue.
/// </summary>
public interface IReferencePicker
{
    /// <summary>
    /// Returns null when the user cancels the pick.
    /// </summary>
    IPicked3DReference? Pick3DElementForCreateIssue(IUIDocument uiDocument);
}
