using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Events;
using Autodesk.Revit.API.Wrappers.DB.ExternalService;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Events;
using Autodesk.Revit.Issues.Management.Background;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.Commands;
using Autodesk.Revit.Issues.Management.Eventing;
using Autodesk.Revit.Issues.Management.Eventing.RefreshCurrentContext;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.PushPins;
using Autodesk.Revit.Issues.Management.Sso;
using Autodesk.Revit.Issues.Management.UI;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management;

/// <summary>
/// Abstracts the registration of handlers with, and invocation by, the existing Revit application and its classes.
/// </summary>
public sealed class ApplicationAdapter : IApplication, IDisposable
{
    private readonly IRevitSso _revitSso;
    private readonly IRevitUiConfigurator _revitUiConfigurator;
    private readonly IPushPinCoordinator _pushPinCoordinator;
    private readonly IPushPinDrawingCoordinator _pushPinDrawingCoordinator;
    private readonly IRequestCoordinator _requestCoordinator;
    private readonly IIssuesPane _issuesPane;
    private readonly IUIApplicationProviderInitializer _uiApplicationProviderInitializer;
    private readonly IApplicationState _applicationState;
    private readonly ILogger<ApplicationAdapter> _logger;
    private readonly IBackgroundQueue _backgroundQueue;
    private readonly ITemporaryGraphicsHandler _temporaryGraphicsHandler;
    private readonly IAdapterFactory _adapterFactory;
    private readonly IDispatcherProvider _dispatcherProvider;
    private readonly IDrawPushPinsSequencer _drawPushPinsSequencer;
    private readonly IScopedRevitEventQueue _scopedRevitEventQueue;
    private readonly IIssuesHostObjectAccessor _issuesHostObjectAccessor;
    private readonly IIssuesWebBrowser _issuesWebBrowser;
    private readonly IDocumentModelInfoMap _documentModelInfoMap;
    private readonly IViewActivatedSequencer _viewActivatedSequencer;
    private IUIControlledApplication? _uiControlledApplication;
    private bool _isDisposed;

    /// <summary>
    /// Record of which commands are bound to which instances of command classes.
    /// It needs to track references to all such command classes until the Ria plug-in exits to prevent
    /// extraneous invocation of Dispose() methods.
    /// </summary>
    private readonly IList<IIssuesCmdBinding> _commandBindings;

    /// <summary>
    /// Initialises a new instance of the ApplicationAdapter class.
    /// </summary>
    /// <param name="issuesHostObjectAccessor">Implementation of access to a Issues Pane Host Object by the browser object.</param>
    /// <param name="issuesWebBrowser">Implementation of the Issues Web client.</param>
    /// <param name="commandBindings">Collection of instances of classes that are bound to Revit custom commands.</param>
    /// <param name="revitSso">Implementation of RivitSso.</param>
    /// <param name="revitUiConfigurator">Implementation of RevitUiConfigurator.</param>
    /// <param name="pushPinCoordinator">Implementation of PushPinCoordinator.</param>
    /// <param name="pushPinDrawingCoordinator">Implementation of PushPinDrawingCoordinator.</param>
    /// <param name="requestCoordinator">Implementation of RequestCoordinator.</param>
    /// <param name="issuesPane">Implementation of IssuesPane.</param>
    /// <param name="uiApplicationProviderInitializer">initializer of UIApplicationProvider.</param>
    /// <param name="applicationState">Provides access to the current host application state.</param>
    /// <param name="logger">logger instance</param>
    /// <param name="backgroundQueue">background queue</param>
    /// <param name="temporaryGraphicsHandler">temp graphics handler</param>
    public ApplicationAdapter(IRevitSso revitSso,
                              IRevitUiConfigurator revitUiConfigurator,
                              IPushPinCoordinator pushPinCoordinator,
                              IPushPinDrawingCoordinator pushPinDrawingCoordinator,
                              IRequestCoordinator requestCoordinator,
                              IIssuesPane issuesPane,
                              IApplicationState applicationState,
                              ILogger<ApplicationAdapter> logger,
                              IUIApplicationProviderInitializer uiApplicationProviderInitializer,
                              IBackgroundQueue backgroundQueue,
                              ITemporaryGraphicsHandler temporaryGraphicsHandler,
                              IAdapterFactory adapterFactory,
                              IDispatcherProvider dispatcherProvider,
                              IDrawPushPinsSequencer drawPushPinsSequencer,
                              IScopedRevitEventQueue scopedRevitEventQueue,
                              IIssuesHostObjectAccessor issuesHostObjectAccessor,
                              IIssuesWebBrowser issuesWebBrowser,
                              IDocumentModelInfoMap documentModelInfoMap,
                              IViewActivatedSequencer viewActivatedSequencer,
                              IList<IIssuesCmdBinding> commandBindings)
    {
        Check.IsNotNull(issuesHostObjectAccessor, nameof(issuesHostObjectAccessor));
        Check.IsNotNull(issuesWebBrowser, nameof(issuesWebBrowser));
        Check.IsNotNull(documentModelInfoMap, nameof(documentModelInfoMap));
        Check.IsNotNull(viewActivatedSequencer, nameof(viewActivatedSequencer));
        Check.IsNotNull(commandBindings, nameof(commandBindings));

        _revitSso = revitSso;
        _revitUiConfigurator = revitUiConfigurator;
        _pushPinCoordinator = pushPinCoordinator;
        _pushPinDrawingCoordinator = pushPinDrawingCoordinator;
        _requestCoordinator = requestCoordinator;
        _issuesPane = issuesPane;
        _uiApplicationProviderInitializer = uiApplicationProviderInitializer;
        _applicationState = applicationState;
        _logger = logger;
        _backgroundQueue = backgroundQueue;
        _temporaryGraphicsHandler = temporaryGraphicsHandler;
        _adapterFactory = adapterFactory;
        _dispatcherProvider = dispatcherProvider;
        _drawPushPinsSequencer = drawPushPinsSequencer;
        _scopedRevitEventQueue = scopedRevitEventQueue;
        _issuesHostObjectAccessor = issuesHostObjectAccessor;
        _issuesWebBrowser = issuesWebBrowser;
        _documentModelInfoMap = documentModelInfoMap;
        _viewActivatedSequencer = viewActivatedSequencer;
        _commandBindings = commandBindings;
    }

    /// <summary>
    /// Invoked by RevitAPI controller when Ria module is loaded from the prj.
    /// </summary>
    /// <param name="application">contoller application</param>
    /// <returns>succeeded</returns>
    public Result OnStartup(IUIControlledApplication application)
    {
        _uiControlledApplication = application ?? throw new ArgumentNullException(nameof(application));

        _logger.LogTrace("RIA: OnStartup: Start");

        _revitUiConfigurator.Configure();

        _revitSso.LoggedIn += OnLoggedIn;
        _revitSso.LoggingOut += OnLoggingOut;
        application.Idling += OnIdling;
        application.ViewActivated += OnViewActivated;
        application.ViewActivating += OnViewActivating;
        application.DockableFrameVisibilityChanged += OnDockableFrameVisibilityChanged;
        application.ControlledApplication.DocumentOpened += OnDocumentOpened;
        application.ControlledApplication.DocumentSynchronizingWithCentral += OnDocumentSynchronizingWithCentral;
        application.ControlledApplication.DocumentSynchronizedWithCentral += OnDocumentSynchronizedWithCentral;

        _applicationState.PropertyChanged += OnStatePropertyChanged;
        _issuesWebBrowser.Reloading += OnIssuesWebPaneReloading;

        // The temporary graphics handler is registered and made the only active server on this
        // service, so pushpin graphics are drawn through it.
        IMultiServerService? service = _adapterFactory.TemporaryGraphics.CreateHandlerService();
        service.AddServer(_temporaryGraphicsHandler);
        service.SetActiveServers(new List<Guid> { _temporaryGraphicsHandler.GetServerId() });

        // The dispatcher is initialised last, after all handlers are attached, during startup on
        // the host's UI thread.
        _dispatcherProvider.Initialize();

        _logger.LogTrace("RIA: OnStartup: End");

        return Result.Succeeded;
    }

    private void OnDocumentOpened(object? sender, IDocumentOpenedEventArgs e)
    {
        // Per-document handlers are attached on every open, whether or not the pane is shown, so
        // save and close events are always observed; Cleanup detaches them when the document
        // closes.
        e.Document.DocumentClosing += OnDocumentClosing;
        e.Document.DocumentSaving += OnDocumentSaving;
        e.Document.DocumentSavingAs += OnDocumentSavingAs;
        e.Document.DocumentSaved += OnDocumentSaved;
        e.Document.DocumentSavedAs += OnDocumentSavedAs;

        // Model info is prefetched only while the pane is visible; when hidden, nothing is queued
        // and the info is fetched later on demand.
        if (!_issuesPane.IsShown()) { return; }

        // The document's hash code is captured here, not the document itself, so the queued work
        // holds no reference to the document and uses the same key that Cleanup later removes from
        // the model info map.
        int documentHash = e.Document.GetHashCode();

        // Ensures that properties that reside in R360 are freshly retrieved.
        _backgroundQueue.AddScoped(async (_, ct) =>
        {
            // Runs on the background queue with its cancellation token, so it does not block the
            // document-open event; after OnShutdown completes the queue, no further lookups are
            // expected to run.
            await _documentModelInfoMap.GetInfo(documentHash, ct).ConfigureAwait(false);
        });
    }

    /// <summary>
    /// Invoked by event handler when an Issues Pane is shown or hidden.
    /// </summary>
    /// <param name="sender">Source of the event; this will be the Revit application object.</param>
    /// <param name="e">Event arguments that contain the event data.</param>
    private void OnDockableFrameVisibilityChanged(object? sender, IDockableFrameVisibilityChangedEventArgs e)
    {
        if (e.PaneId.Guid.Equals(_issuesPane.Id.Guid))
        {
            OnIssuePaneVisibilityChanged(e.DockableFrameShown);
        }
    }

    /// <summary>
    /// Invoked when an Issues Pane is shown or hidden.
    /// </summary>
    /// <param name="isShown">Flag indicating whether the Issues Pane is being shown.</param>
    private void OnIssuePaneVisibilityChanged(bool isShown)
    {
        // We do not know when a Revit pane is going to be shown/hidden, so all updates need to be initiated from the Addin
        // whenever the state changes from/to hidden to/from visible.
        // Updating pushpins only requires pane visibility and not web stuff but we want to decouple the pushpins
        // from the pane in the future.
        _applicationState.IssuesPaneHidden = !isShown;

        if (_applicationState.IssuesPaneHidden)
        {
            // Drawing is triggered while hiding so that the sequencer, reading IssuesPaneHidden as
            // true, can clear pushpins from the view.
            _drawPushPinsSequencer.TriggerPushPinDrawing();
            _issuesWebBrowser.Unload();
        }
        else
        {
            // The context refresh is posted before the web page loads, so the page sees the
            // current document and view when it starts.
            _scopedRevitEventQueue.Post<RefreshCurrentContextRevitEvent>(CancellationToken.None);
            _issuesWebBrowser.LoadMainUri();
        }
    }

    /// <summary>
    /// Invoked by RevitAPI controller when Ria module is unloaded from the prj.
    /// </summary>
    /// <param name="uiControlledApplication">uicontrolled application</param>
    /// <returns>succeeded</returns>
    public Result OnShutdown(IUIControlledApplication uiControlledApplication)
    {
        // A null application cannot be unsubscribed from, so shutdown reports Cancelled instead of
        // throwing.
        if (uiControlledApplication is null)
        {
            return Result.Cancelled;
        }

        // The event queue is shut down and the background queue completed before handlers are
        // removed, so no new work is accepted while unsubscribing.
        _scopedRevitEventQueue.Shutdown();
        _backgroundQueue.Complete();

        // removing handlers before riaplugin dispose and exit
        uiControlledApplication.DockableFrameVisibilityChanged -= OnDockableFrameVisibilityChanged;
        uiControlledApplication.ViewActivated -= OnViewActivated;
        uiControlledApplication.Idling -= OnIdling;
        uiControlledApplication.ControlledApplication.DocumentOpened -= OnDocumentOpened;
        uiControlledApplication.ControlledApplication.DocumentSynchronizingWithCentral -= OnDocumentSynchronizingWithCentral;
        uiControlledApplication.ControlledApplication.DocumentSynchronizedWithCentral -= OnDocumentSynchronizedWithCentral;

        return Result.Succeeded;
    }

    /// <summary>
    /// Releases the handlers and cached data held for a document.
    /// </summary>
    public void Cleanup(IDocument? document)
    {
        if (document is null)
        {
            return;
        }

        // Pushpins are reset and redrawn only when the closing document is the current one; other
        // open documents keep their markers and the current document reference untouched.
        if (IsCurrent(document))
        {
            _pushPinCoordinator.Reset();
            _pushPinDrawingCoordinator.DrawPushPinsOnActiveView(document);
            _applicationState.CurrentDocument = null;
        }

        document.DocumentClosing -= OnDocumentClosing;
        document.DocumentSaving -= OnDocumentSaving;
        document.DocumentSavingAs -= OnDocumentSavingAs;
        document.DocumentSaved -= OnDocumentSaved;
        document.DocumentSavedAs -= OnDocumentSavedAs;

        // The hash code is the key used when the entry was queued in OnDocumentOpened, so the same
        // document object must be passed here for the removal to match.
        _documentModelInfoMap.Remove(document.GetHashCode());
    }

    /// <summary>
    /// Invoked by <see cref="IIssuesWebBrowser.Reloading"/> event.
    /// </summary>
    /// <remarks>
    /// If the user signs in prior to the sso page recognizing it,
    /// then WebBrowser.Reloading will fire twice.
    /// First from the sso page recognizing the sign-in.
    /// Second from the Ria landing page signing in as well.
    /// Each will cause the pushpins to be re-rendered.
    /// </remarks>
    private void OnIssuesWebPaneReloading(object? sender, EventArgs e)
    {
        // The document is checked for validity because it may have been closed without this state
        // being cleared yet.
        IDocument? document = _applicationState.CurrentDocument;
        if (document is not null && document.IsValidObject)
        {
            _pushPinDrawingCoordinator.ClearPushPins(document);
        }

        // Pushpins are currently off. But when they are turned back on,
        // They will need to re-queue another round of snapshot drawing story data updates.
        _pushPinCoordinator.Reset();
    }

    private void OnViewActivated(object? sender, IViewActivatedEventArgs e)
    {
        var app = sender as IUIApplication;
        // Both view activation and idling stop here until the UI application provider can be
        // initialised from the sender.
        if (!_uiApplicationProviderInitializer.Initialize(app)) return;

        bool isIssuesPaneShown = _issuesPane.IsShown();
        if (isIssuesPaneShown)
        {
            // View data is copied into locals before queuing because the event arguments and view
            // objects are only read on the event thread; the background work receives plain values
            // (hash, unique id, 3D flag) instead.
            var documentHash = e.Document.GetHashCode();
            var viewUniqueId = e.CurrentActiveView.UniqueId;
            var is3D = e.CurrentActiveView.Is3D();
            _backgroundQueue.AddScoped(async (_, ct) =>
            {
                await _viewActivatedSequencer.SequenceViewActivated(documentHash, viewUniqueId, is3D, ct).ConfigureAwait(false);
            });
        }

        // Pane visibility is refreshed on every view activation, not only when the dockable frame
        // event fires, so state stays correct even if a visibility change was missed.
        _applicationState.IssuesPaneHidden = !isIssuesPaneShown;
        string viewName = e.CurrentActiveView.Name;
        _applicationState.ViewName = viewName;
        // Only a change of document is assigned, so switching views within the same document does
        // not replace CurrentDocument and does not raise a property change for it.
        if (!IsCurrent(e.Document))
        {
            _applicationState.CurrentDocument = e.Document;
        }
    }

    private void OnViewActivating(object? sender, IViewActivatingEventArgs e)
    {
        // Pushpins were drawn on the current document, to be extra safe,
        // hide the pushpins before physically switching to a new document.
        // This will help avoid the issue where pushpins may stay on the
        // active view after switching to a new document.
        bool isIssuesPaneShown = _issuesPane.IsShown();
        // Pushpins are cleared before the switch completes, while the outgoing document is still
        // the one in the event arguments.
        if (isIssuesPaneShown)
        {
            _pushPinDrawingCoordinator.ClearPushPins(e.Document);
        }
    }

    /// <summary>
    /// Pushpins are removed before save and synchronise so their temporary graphics are not part of
    /// what is written; they are redrawn by the matching Saved, SavedAs or SynchronizedWithCentral
    /// handler.
    /// </summary>
    private void HidePushpinsForSave(IDocument document)
    {
        _pushPinDrawingCoordinator.ClearPushPins(document);
    }

    private bool IsCurrent(IDocument? document)
    {
        bool isCurrent = false;

        try
        {
            // A document that is no longer a valid object can throw when compared, so validity is
            // checked first; any other failure is logged and treated as not current rather than
            // escaping into a host event handler.
            if (document is not null &&
                _applicationState is not null &&
                _applicationState.CurrentDocument is not null &&
                _applicationState.CurrentDocument.IsValidObject)
            {
                isCurrent = document.Equals(_applicationState.CurrentDocument);
            }
        }
        catch (Exception ex)
        {
            _logger.LogException("RIA: ApplicationAdapter.IsCurrent", ex);
        }

        return isCurrent;
    }

    private void OnDocumentSaving(object? sender, IDocumentSavingEventArgs e)
    {
        HidePushpinsForSave(e.Document);
    }

    private void OnDocumentSavingAs(object? sender, IDocumentSavingAsEventArgs e)
    {
        HidePushpinsForSave(e.Document);
    }

    private void OnDocumentSynchronizingWithCentral(object? sender, IDocumentSynchronizingWithCentralEventArgs e)
    {
        HidePushpinsForSave(e.Document);
    }

    private void OnDocumentSaved(object? sender, IDocumentSavedEventArgs e)
    {
        // Redrawing is limited to the current document with the pane shown, matching the
        // conditions under which pushpins are drawn at all.
        if (!IsCurrent(e.Document))
        {
            return;
        }

        if (!_issuesPane.IsShown())
        {
            return;
        }

        _drawPushPinsSequencer.TriggerPushPinDrawing();
    }

    private void OnDocumentSavedAs(object? sender, IDocumentSavedAsEventArgs e)
    {
        if (!IsCurrent(e.Document))
        {
            return;
        }

        if (!_issuesPane.IsShown())
        {
            return;
        }

        _drawPushPinsSequencer.TriggerPushPinDrawing();
    }

    private void OnDocumentSynchronizedWithCentral(object? sender, IDocumentSynchronizedWithCentralEventArgs e)
    {
        if (!IsCurrent(e.Document))
        {
            return;
        }

        if (!_issuesPane.IsShown())
        {
            return;
        }

        _drawPushPinsSequencer.TriggerPushPinDrawing();
    }

    private void OnDocumentClosing(object? sender, IDocumentClosingEventArgs e)
    {
        Cleanup(e.Document);
    }

    private void OnIdling(object? sender, IIdlingEventArgs e)
    {
        var app = sender as IUIApplication;
        if (!_uiApplicationProviderInitializer.Initialize(app)) return;

        if (!_issuesPane.IsShown())
        {
            return;
        }

        // Pending requests run on idling because the host API accepts model access only from its
        // own events; with the pane hidden, requests wait.
        _requestCoordinator.Execute(app);
    }

    private void OnLoggedIn(object? sender, EventArgs e)
    {
        if (!_issuesPane.IsShown())
        {
            return;
        }

        // After sign-in the context is refreshed first, and the main page is then loaded with the
        // flag set to true.
        _scopedRevitEventQueue.Post<RefreshCurrentContextRevitEvent>(CancellationToken.None);
        _issuesWebBrowser.LoadMainUri(true);
    }

    private void OnLoggingOut(object? sender, EventArgs e)
    {
        IDocument? currentDocument = _applicationState.CurrentDocument;
        // An invalid current document is dropped before the reload, so handlers triggered by the
        // reload do not touch a closed document.
        if (currentDocument is not null && !currentDocument.IsValidObject)
        {
            _logger.LogError("RIA: ApplicationAdapter.OnLoggingOut: Address ABDI-2245 - CurrentDocument.IsValidObject == false, so set CurrentDocument to null");
            _applicationState.CurrentDocument = null;
        }
        this._issuesWebBrowser.Reload();
    }

    private void OnStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IApplicationState.CurrentIssuesContext))
        {
            if (!_issuesPane.IsShown())
            {
                return;
            }

            // A refresh through the host object is preferred when the page can take one; otherwise
            // the whole browser is reloaded.
            if (_issuesHostObjectAccessor.TryGetPane(out IIssuesPaneHostObject? pane) && pane!.CanRaiseRefresh)
            {
                pane.RaiseRefresh();
            }
            else
            {
                _issuesWebBrowser.Reload();
            }
            // The main page is loaded and pushpins redrawn after either path, so both follow every
            // issues context change.
            _issuesWebBrowser.LoadMainUri();
            _drawPushPinsSequencer.TriggerPushPinDrawing();
        }
    }

    /// <inheritdoc />
    public IApplicationState State
    {
        get { return _applicationState; }
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (!disposing)
        {
            return;
        }

        // Repeated Dispose calls return here, so handlers are removed only once.
        if (_isDisposed)
        {
            return;
        }

        _isDisposed = true;

        _issuesWebBrowser.Reloading -= OnIssuesWebPaneReloading;
        _applicationState.PropertyChanged -= OnStatePropertyChanged;
        // Dispose assumes OnStartup has run and set the controlled application.
        _uiControlledApplication!.ViewActivated -= OnViewActivated;
        _uiControlledApplication.ViewActivating -= OnViewActivating;
    }
}
