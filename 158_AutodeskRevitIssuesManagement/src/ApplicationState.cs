/*
 * Holds the add-in's shared UI state: the current issues context and view, issue filters, view
 * settings, pushpin visibility and the user's selected related models, raising PropertyChanged so
 * bound views refresh. Active model details, pushpin visibility, filters, view settings and
 * associated models are read from and written straight through to the user data persister rather
 * than kept in fields, so their getters reflect that store. SetCurrentContext must run before
 * GetSelectedModels can fall back to the current model. GetSelectedModels combines cached related
 * models with freshly fetched ones, drops associations whose models the sanitiser removes, and
 * refreshes the cache.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.DesktopConnector;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.Persistence;
using Autodesk.Revit.Issues.Management.Sso;
using Microsoft.Extensions.Logging;
using IDocument = Autodesk.Revit.API.Wrappers.DB.IDocument;

namespace Autodesk.Revit.Issues.Management;

public class ApplicationState(
    IDesktopConnectorFacade desktopConnectorFacade,
    ILogger<ApplicationState> logger,
    IModelPropsSanitiser modelPropsSanitiser,
    IPropsProvider propsProvider,
    IRelatedDataCache relatedDataCache,
    IRevitEnvironmentProvider revitEnvironment,
    IRevitSso revitSso,
    IUserDataPersister userDataPersister) : IApplicationState, INotifyPropertyChanged
{
    private readonly IDesktopConnectorFacade _desktopConnectorFacade = desktopConnectorFacade;
    private readonly ILogger<ApplicationState> _logger = logger;
    private readonly IModelPropsSanitiser _modelPropsSanitiser = modelPropsSanitiser;
    private readonly IPropsProvider _propsProvider = propsProvider;
    private readonly IRelatedDataCache _relatedDataCache = relatedDataCache;
    private readonly IRevitEnvironmentProvider _revitEnvironment = revitEnvironment;
    private readonly IRevitSso _revitSso = revitSso;
    private readonly IUserDataPersister _userDataPersister = userDataPersister;

    /// <summary>
    /// Starts as LoadingPublishedViewInfo until something else sets the status.
    /// </summary>
    private CreateIssueStatus _createIssueStatus = CreateIssueStatus.LoadingPublishedViewInfo;
    private IssuesContext? _currentIssuesContext;
    private string? _currentViewUniqueId;

    public CreateIssueStatus CreateIssueStatus
    {
        get => _createIssueStatus;
        set
        {
            // The early return skips the notification when the value is unchanged, so listeners
            // only hear about real changes.
            if (_createIssueStatus == value) return;
            _createIssueStatus = value;
            OnPropertyChanged();
        }
    }

    public IssuesContext? CurrentIssuesContext
    {
        get => _currentIssuesContext;
        private set
        {
            if (_currentIssuesContext == value) return;
            _currentIssuesContext = value;
            OnPropertyChanged();
        }
    }

    public string? CurrentViewUniqueId
    {
        get => _currentViewUniqueId;
        private set
        {
            if (_currentViewUniqueId == value) return;
            _currentViewUniqueId = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Persists the active model's URN, project id and model type only when the context is ready
    /// and has a model; otherwise clears them to null and Unknown so a stale model is not left as
    /// active. The persister is updated before the properties change, so handlers of those
    /// notifications read the new active ids.
    /// </summary>
    public void SetCurrentContext(IssuesContext context, string viewUniqueId)
    {
        // set to current model stats
        if (context.IsReady && context.Model != null)
        {
            _userDataPersister.ActiveModelId = context.Model!.PermanentId.ModelUrn;
            _userDataPersister.ActiveProjectId = context.Model.PermanentId.ProjectId;
            _userDataPersister.ActiveModelType = context.Model.ModelType;
        }
        // model is null use defaults
        else
        {
            _userDataPersister.ActiveModelId = null;
            _userDataPersister.ActiveProjectId = null;
            _userDataPersister.ActiveModelType = ModelType.Unknown;
        }

        CurrentIssuesContext = context;
        CurrentViewUniqueId = viewUniqueId;
    }

    public bool IssuesPaneHidden { get; set; }

    public bool PushPinsHidden
    {
        // The stored flag is nullable and null reads as false; because the setter compares against
        // the stored value, writing false over null still stores false and notifies.
        get => _userDataPersister.PushpinsHidden == true;
        set
        {
            if (_userDataPersister.PushpinsHidden == value) return;
            _userDataPersister.PushpinsHidden = value;
            OnPropertyChanged();
        }
    }

    public string? ViewName { get; set; }

    public bool IsLoggedIn => _revitSso.IsLoggedIn;
    public event PropertyChangedEventHandler? PropertyChanged;

    public bool IsDesktopConnectorAvailable => _desktopConnectorFacade.IsDesktopConnectorAvailable();

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    [Obsolete("Do not use this, Revit anti-pattern")]
    public IDocument CurrentDocument { get; set; }

    public string IssueFilters
    {
        get => _userDataPersister.IssueFilters ?? string.Empty;
        set
        {
            if (_userDataPersister.IssueFilters == value) return;
            _userDataPersister.IssueFilters = value;
            OnPropertyChanged();
        }
    }

    public ViewSettings? ViewSettings
    {
        get => _userDataPersister.ViewSettings;
        set
        {
            // Unlike the other setters, this one writes and notifies on every assignment, even
            // when the value is equal.
            _userDataPersister.ViewSettings = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Starts a props request for every id at once and awaits them together; a faulted request
    /// makes WhenAll throw to the caller. Null results are dropped before the sanitiser removes
    /// deleted models, so the returned count can be smaller than the input count.
    /// </summary>
    private async Task<IReadOnlyCollection<IssueModelProps>> GetModelPropsExcludingDeleted(
        IList<PermanentId> permanentIds, CancellationToken cancellationToken = default)
    {
        var tasks = new List<Task<IssueModelProps?>>();
        foreach (var pid in permanentIds)
        {
            var loadInfo = new ModelPropsLoadInfo(true, pid, string.Empty);
            tasks.Add(_propsProvider.GetProps(loadInfo, cancellationToken));
        }

        // ConfigureAwait(false) lets the rest of this method resume on a thread pool thread
        // instead of the caller's context.
        var results = await Task.WhenAll(tasks).ConfigureAwait(false);
        var rawModelProps = results.Where(rp => rp is not null).ToList();
        var props = await _modelPropsSanitiser.RemoveDeletedModels(rawModelProps!, cancellationToken)
            .ConfigureAwait(false);
        return props;
    }

    /// <summary>
    /// Rewrites the persisted associations without the given URNs, which also raises a change
    /// through SetSelectedModels; an empty list leaves everything as it is.
    /// </summary>
    private void RemoveDeletedSelectedModels(IList<PermanentId> deletedModelPids)
    {
        if (deletedModelPids.Any())
        {
            var deletedModelUrns = deletedModelPids.Select(p => p.ModelUrn);
            SetSelectedModels(_userDataPersister.AssociatedModels.Where(m => !deletedModelUrns.Contains(m.ModelUrn)));
        }
    }


    /// <summary>
    /// Cache hits are returned as they are and only misses are fetched. Example: three associated
    /// ids with one cached; the other two are fetched, the sanitiser keeps one, so the other is
    /// removed from the associations and the result holds two models. Errors are logged and
    /// whatever was collected before the error is kept.
    /// </summary>
    public async Task<IEnumerable<RelatedModelProps>> GetSelectedModels(CancellationToken cancellationToken = default)
    {
        var retVal = new List<RelatedModelProps>();
        var associatedModels = new List<PermanentId>();
        try
        {
            var associatedModelPids = _userDataPersister.AssociatedModels.ToList();

            foreach (var id in associatedModelPids)
            {
                var cachedModel = _relatedDataCache.GetAssociatedModel(id.ModelUrn);
                if (cachedModel is not null)
                {
                    retVal.Add(cachedModel);
                    continue;
                }

                associatedModels.Add(id);
            }

            if (associatedModels.Any())
            {
                var liveModelProps = await GetModelPropsExcludingDeleted(associatedModels, cancellationToken)
                    .ConfigureAwait(false);

                // A shorter live list means some requested models came back null or were dropped
                // as deleted.
                if (liveModelProps.Count < associatedModels.Count)
                {
                    // Remove deleted models from user associations
                    var liveModelUrns = liveModelProps.Select(m => m.PermanentId.ModelUrn);
                    var deletedModelPids = associatedModels.Where(p => !liveModelUrns.Contains(p.ModelUrn)).ToList();
                    RemoveDeletedSelectedModels(deletedModelPids);
                }

                // Fetched models are built with false, whereas the current-model fallback below is
                // built with true.
                var associatedModelsFromAsset360 = liveModelProps
                    .Select(p => new RelatedModelProps(p, false)).ToList();
                // Only the freshly fetched models are passed to the cache; cache hits are not set
                // again.
                _relatedDataCache.SetAssociatedModels(associatedModelsFromAsset360);

                retVal.AddRange(associatedModelsFromAsset360);
            }
        }
        catch (Exception e)
        {
            _logger.LogException("ApplicationState.GetSelectedModels: Error retrieving selected models", e);
        }

        // Fall back to the current model when no models are selected
        var context = CurrentIssuesContext;
        // Only when nothing was collected, including after an error, and the context is ready does
        // the current model become the single entry.
        if (retVal.Count == 0 && context is not null && context.IsReady)
        {
            var current = new RelatedModelProps(context.Model!, true);
            retVal.Add(current);
        }

        return retVal;
    }

    /// <summary>
    /// CallerMemberName makes the notification's property name SetSelectedModels, so listeners must
    /// match that name rather than a property name.
    /// </summary>
    public void SetSelectedModels(IEnumerable<PermanentId> selectedModels)
    {
        _userDataPersister.AssociatedModels = selectedModels;
        OnPropertyChanged();
    }


    public bool IsFedRampEnvironment()
    {
        return _revitEnvironment.IsFedRamp;
    }
}
