#nullable enable
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Analytics;
using Autodesk.Revit.Issues.Management.Background;
using Autodesk.Revit.Issues.Management.Eventing;
using Autodesk.Revit.Issues.Management.Eventing.LaunchExternalUrl;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.Issues.Management.IssueCreation;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.Issues.Management.Browsing;


/// <summary>
/// Provides functionality available on all viewers of the issues and model collections.
/// </summary>
public class SharedHostObjectImpl : ISharedHostObjectImpl, INotifyPropertyChanged
{
    #region State

    private readonly IRequestHandlerFactory _requestHandlerFactory;
    private readonly IApplicationState _applicationState;
    private readonly INewIssueAttributesConverter _newAttributesConverter;
    private readonly IBackgroundQueue _backgroundQueue;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="SharedHostObjectImpl"/> class.
    /// </summary>
    /// <param name="requestHandlerFactory">Factory for request handlers.</param>
    /// <param name="applicationState">State of the application.</param>
    /// <param name="newAttributesConverter">Instance used to convert new issue attributes from JSON.</param>
    /// <param name="backgroundQueue">Background Queue.</param>
    public SharedHostObjectImpl(IRequestHandlerFactory requestHandlerFactory, IApplicationState applicationState, INewIssueAttributesConverter newAttributesConverter, IBackgroundQueue backgroundQueue)
    {
        Check.IsNotNull(requestHandlerFactory, nameof(requestHandlerFactory));
        Check.IsNotNull(applicationState, nameof(applicationState));
        Check.IsNotNull(newAttributesConverter, nameof(newAttributesConverter));
        Check.IsNotNull(backgroundQueue, nameof(backgroundQueue));

        _requestHandlerFactory = requestHandlerFactory;
        _applicationState = applicationState;
        _newAttributesConverter = newAttributesConverter;
        _backgroundQueue = backgroundQueue;

        // Subscribe to the application state to fire property changes when individual properties change.
        _applicationState.PropertyChanged += ApplicationStatePropertyChanged;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Handles property changes of the application state.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The event args.</param>
    private void ApplicationStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only these three state properties are forwarded; a change to any other state property
        // raises nothing here.
        if (e.PropertyName == nameof(IApplicationState.CreateIssueStatus))
        {
            OnPropertyChanged(nameof(CreateIssueStatus));
        }
        else if (e.PropertyName == nameof(IApplicationState.IssueFilters))
        {
            OnPropertyChanged(nameof(FiltersJson));
        }
        else if (e.PropertyName == nameof(IApplicationState.CurrentIssuesContext))
        {
            OnPropertyChanged(nameof(ActiveModelJson));
        }
    }

    #endregion

    #region ISharedHostObject

    /// <summary>
    /// Gets a JSON representation of the active model.
    /// </summary>
    /// <returns>The current model as JSON.</returns>
    public string ActiveModelJson
    {
        get
        {
            var model = _applicationState.CurrentIssuesContext?.Model;
            // A missing context or model yields an empty JSON object rather than null, so page
            // scripts can always parse the result.
            return model is null ? "{}" : new ModelDto(model).ToJson();
        }
    }

    /// <summary>
    /// Gets the informations needed to embed on the requests to be tracked on the Analytics side.
    /// </summary>
    public AnalyticsInfo AnalyticsInfo
    {
        get
        {
            var model = _applicationState.CurrentIssuesContext?.Model;

            // With no active model the returned info keeps its default account and project values.
            var analyticsInfo = new AnalyticsInfo();

            if (model is not null)
            {
                analyticsInfo.AccountId = model.PermanentId.AccountId;
                analyticsInfo.ProjectId = model.PermanentId.ProjectId;
            }

            return analyticsInfo;
        }
    }

    /// <inheritdoc/>
    public async Task<IEnumerable<RelatedModelDto>> GetSelectedModels(CancellationToken cancellationToken = default)
    {
        IEnumerable<RelatedModelProps> selected = await _applicationState.GetSelectedModels(cancellationToken).ConfigureAwait(false);
        // The projection is lazy: each enumeration of the result creates new DTOs from the awaited
        // list.
        return selected.Select(p => new RelatedModelDto(p));
    }

    /// <inheritdoc/>
    public void OpenInBrowser(string url, bool sign)
    {
        var launchExternal = new LaunchExternalUrlRequest(url, sign);
        var handler = _requestHandlerFactory.Create(launchExternal);
        // The request is executed synchronously on the calling thread with a null argument.
        handler.Execute(null);
    }


    /// <summary>
    /// Gets a Json containing the list of filters the user has selected.
    /// </summary>     
    public string FiltersJson
    {
        get
        {
            string jsonString = _applicationState.IssueFilters;

            // Both null and empty stored filters read back as an empty JSON object.
            if (string.IsNullOrEmpty(jsonString))
            {
                jsonString = "{}";
            }

            return jsonString;
        }

        set
        {
            // never null
            var jsonString = value ?? "{}";

            // The comparison uses the raw value, not the substituted one, so a null assignment
            // while "{}" is stored counts as a change and raises a notification.
            bool changed = _applicationState.IssueFilters != value;

            if (!changed)
            {
                // nothing to do
                return;
            }

            // store the new value
            _applicationState.IssueFilters = jsonString;

            // The state's own IssueFilters notification is also forwarded as FiltersJson, so one
            // assignment can notify listeners twice.
            OnPropertyChanged(nameof(FiltersJson));
        }
    }

    /// <inheritdoc/>
    public bool IsFedRampEnvironment
    {
        get => _applicationState.IsFedRampEnvironment();
    }


    /// <inheritdoc/>
    public string CreateIssueStatus
    {
        get => _applicationState.CreateIssueStatus.ToString();
    }

    /// <inheritdoc/>
    public void CreateIssue(string? newIssueAttributesData)
    {
        // Null input and input the converter cannot turn into attributes are both ignored with no
        // error reported to the page.
        if (newIssueAttributesData == null)
        {
            return;
        }

        AccNewIssueAttributes? newIssueAttributes = _newAttributesConverter.NewIssueAttributesFromJson(newIssueAttributesData);

        if (newIssueAttributes == null)
        {
            return;
        }

        // Creation runs later on the background queue in its own service scope, so the sequencer
        // is resolved from that scope and not from this object's provider; this method returns
        // before the issue exists.
        _backgroundQueue.AddScoped(async (sp, ct) =>
        {
            var sequencer = sp.GetRequiredService<IIssueCreationSequencer>();
            await sequencer.CreateIssueFromUserInput(newIssueAttributes, ct).ConfigureAwait(false);
        });

    }

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Raises the PropertyChanged event with the property name as argument.
    /// </summary>
    /// <param name="propertyName">The name of the changed property.</param>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
