using Autodesk.Extensions;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Provides access to creating issue related objects.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class CreatingIssueHostObject : ICreatingIssueHostObject
{
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="CreatingIssueHostObject"/> class.
    /// </summary>
    /// <param name="placement">The Placement. top left, top right, bottom left or bottom right</param>
    /// <param name="viewName">the view name to create the issue or null for default</param>
    public CreatingIssueHostObject(string placement, string viewName)
    {
        // Values are stored as given with no check, so either may be null.
        CreateIssuePlacement = placement;
        CreateIssueViewName = viewName;
    }

    #endregion


    #region ICreatingIssueWebContract

    /// <inheritdoc/>
    public string CreateIssuePlacement { get; }

    /// <inheritdoc/>
    public string CreateIssueViewName { get; }
    #endregion
}
