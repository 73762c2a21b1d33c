#nullable enable
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.Persistence;

namespace Autodesk.Revit.Issues.Management.Browsing;


/// <summary>
/// Provides functionality called fro within the custom views.
/// </summary>
public class ViewSettingsHostObjectImpl : IViewSettingsHostObjectImpl
{
    private readonly IApplicationState _applicationState;
    private readonly ICustomViewManager _customViewManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewSettingsHostObjectImpl"/> class.
    /// </summary>
    /// <param name="applicationState">State of the application.</param>
    /// <param name="customViewManager">The custom view manager.</param>
    public ViewSettingsHostObjectImpl(IApplicationState applicationState,
        ICustomViewManager customViewManager)
    {
        Check.IsNotNull(applicationState, nameof(applicationState));
        Check.IsNotNull(customViewManager, nameof(customViewManager));

        _applicationState = applicationState;
        _customViewManager = customViewManager;
    }

    /// <inheritdoc/>
    public ViewSettings? ViewSettings 
    { 
        // Reads and writes go straight to the application state; this object keeps no copy.
        get => _applicationState.ViewSettings;
        set => _applicationState.ViewSettings = value;
    }

    /// <inheritdoc/>
    public string IssuesCustomViewName 
    { 
        get
        {
            var document = _applicationState.CurrentDocument;

            // With no current document the name is an empty string rather than null.
            if (document is null)
            {
                return string.Empty;
            }

            string issuesViewName = _customViewManager.GetCustomIssuesViewName(document);

            return issuesViewName;
        }
        
    }
}
