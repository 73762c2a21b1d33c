using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.Persistence;

#nullable enable
namespace Autodesk.Revit.Issues.Management;

public interface IApplicationState : INotifyPropertyChanged
{
    /// <summary>
    /// The current context of the issues pane.
    /// </summary>
    IssuesContext? CurrentIssuesContext {get;}

    /// <summary>
    /// The current view unique id
    /// </summary>
    string? CurrentViewUniqueId { get; }

    /// <summary>
    /// Sets the issues context as the new current one
    /// </summary>
    void SetCurrentContext(IssuesContext? context, string? viewUniqueId);

    /// <summary>
    /// Visibility flags for the issues pane and its push pins.
    /// </summary>
    bool IssuesPaneHidden { get; set; }

    bool PushPinsHidden { get; set; }

    /// <summary>
    /// Selected view name
    /// </summary>
    string? ViewName { get; set; }

    /// <summary>
    /// Sign-in state of the current user.
    /// </summary>
    bool IsLoggedIn { get; } 

    IDocument? CurrentDocument { get; set; }

    string IssueFilters { get; set; }

    ViewSettings? ViewSettings { get; set; }

    /// <summary>
    /// Gets information about the current selected models
    /// </summary>
    Task<IEnumerable<RelatedModelProps>?> GetSelectedModels(CancellationToken cancellationToken = default);

    /// <summary>
    /// Null is accepted and replaces the current selection.
    /// </summary>
    void SetSelectedModels(IEnumerable<PermanentId>? selectedModels);

    bool IsDesktopConnectorAvailable { get; }

    /// <summary>
    /// Whether issue creation is allowed in the current view.
    /// </summary>
    CreateIssueStatus CreateIssueStatus { get; set; }

	bool IsFedRampEnvironment();
}
