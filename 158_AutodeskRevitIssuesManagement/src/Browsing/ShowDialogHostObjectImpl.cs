#nullable enable
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Eventing;
using Autodesk.Revit.Issues.Management.Eventing.LaunchDialog;
using Autodesk.Revit.Issues.Management.Eventing.LaunchHelp;
using Autodesk.Revit.Issues.Management.Eventing.LaunchInformation;
using Autodesk.Revit.Issues.Management.UI;

namespace Autodesk.Revit.Issues.Management.Browsing;


/// <summary>
/// Provides functionality to open the help and information dialogs.
/// </summary>
public class ShowDialogHostObjectImpl:IShowDialogHostObjectImpl
{
    private readonly IRequestCoordinator _requestCoordinator;
    private readonly IAssociatedModelsDialogSettingsFactory _associatedModelsDialogSettingsFactory;
    private readonly IViewSettingsDialogSettingsFactory _viewSettingsDialogSettingsFactory;


    /// <summary>
    /// Initializes a new instance of the <see cref="ShowDialogHostObjectImpl"/> class.
    /// </summary>
    /// <param name="requestCoordinator">Coordinate user-input driven requests.</param>
    /// <param name="associatedModelsDialogSettingsFactory">Creates dialog settings for associated models.</param>
    /// <param name="viewSettingsDialogSettingsFactory">Creates dialog settings for view settings.</param>
    public ShowDialogHostObjectImpl(IRequestCoordinator requestCoordinator,
        IAssociatedModelsDialogSettingsFactory associatedModelsDialogSettingsFactory,
        IViewSettingsDialogSettingsFactory viewSettingsDialogSettingsFactory)
    {
        // The request coordinator is stored without a null check, unlike the two factories.
        Check.IsNotNull(associatedModelsDialogSettingsFactory, nameof(associatedModelsDialogSettingsFactory));
        Check.IsNotNull(viewSettingsDialogSettingsFactory, nameof(viewSettingsDialogSettingsFactory));

        _requestCoordinator = requestCoordinator;

        _associatedModelsDialogSettingsFactory = associatedModelsDialogSettingsFactory;
        _viewSettingsDialogSettingsFactory = viewSettingsDialogSettingsFactory;
    }

    /// <summary>
    /// Shows the help page.
    /// </summary>
    /// <param name="helpId">The identifier of the help page.</param>
    public void ShowHelp(string? helpId = null)
    {
        // A null help id is passed through unchanged to the help request.
        _requestCoordinator.Make(new LaunchHelpRequest(helpId));
    }

    /// <summary>
    /// Shows the about information.
    /// </summary>
    public void ShowAbout()
    {
        _requestCoordinator.Make(new LaunchInformationRequest());
    }

    /// <inheritdoc/>
    public void ShowViewSettings()
    {
        // Settings are built anew from the factory on every call, so each dialog launch gets its
        // own settings object.
        IBrowserDialogSettings settings = _viewSettingsDialogSettingsFactory.Create();

        var request = new LaunchDialogRequest(settings);

        _requestCoordinator.Make(request);
    }

    /// <inheritdoc/>
    public void ShowAssociatedModels()
    {

        IBrowserDialogSettings settings = _associatedModelsDialogSettingsFactory.Create();

        var request = new LaunchDialogRequest(settings);

        _requestCoordinator.Make(request);
    }
}
