/*
 * Adapts Revit's UIControlledApplication to IUIControlledApplication. It forwards ribbon, dockable
 * pane and command calls to the wrapped instance and re-raises Revit UI events with a wrapped
 * sender and wrapped arguments. The constructor subscribes to six Revit events and Dispose removes
 * the same six, so the adapter must be disposed for Revit to stop calling its handlers. Document
 * and view adapters come from caches shared across events. When a document starts closing, its
 * cache entry is removed and its hash code is remembered until DocumentClosed, so ViewActivating
 * is suppressed for that document in between.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.ApplicationServices;
using Autodesk.Revit.API.Wrappers.Factories;
using revitDB = Autodesk.Revit.DB;
using revitDBEvents = Autodesk.Revit.DB.Events;
using Autodesk.Revit.API.Wrappers.ApplicationServices.Impl;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.APIUI.Wrappers.Events;
using Autodesk.Revit.APIUI.Wrappers.Events.Impl;
using revitUI = Autodesk.Revit.UI;
using revitUIEvents = Autodesk.Revit.UI.Events;
#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    [ExcludeFromCodeCoverage]
    public class UIControlledApplicationAdapter : RevitAdapter<revitUI.UIControlledApplication>, IUIControlledApplication, IDisposable
    {
        private readonly IViewFactory _viewFactory;
        /// <summary>
        /// Per-type adapter caches read through GetOrAdd. Each is built with the delegate that
        /// creates a missing adapter.
        /// </summary>
        private readonly AdapterCache<revitDB.View, IView> _viewAdapterCache;
        private readonly AdapterCache<revitDB.Document, IDocument> _documentAdapterCache;
        private readonly AdapterCache<Autodesk.Revit.ApplicationServices.ControlledApplication, IControlledApplication> _controlledApplicationCache;
        private bool _disposedValue;
        /// <summary>
        /// The hash code of the document now closing, or -1 when no close is in progress.
        /// DocumentClosing sets it, DocumentClosed clears it, and HandleViewActivating reads it.
        /// </summary>
        private int _documentClosingId;
        /// <summary>
        /// Wrapper events re-raised by the private handlers below. The sender is a new
        /// UIApplicationAdapter built for each callback.
        /// </summary>
        public event EventHandler<IIdlingEventArgs> Idling;
        public event EventHandler<IViewActivatedEventArgs> ViewActivated;
        public event EventHandler<IViewActivatingEventArgs> ViewActivating;
        public event EventHandler<IDockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;

        public UIControlledApplicationAdapter(revitUI.UIControlledApplication instance, IViewFactory viewFactory) : base(instance)
        {
            _viewFactory = viewFactory;
            // The view cache delegates creation to the injected view factory, while documents and
            // the controlled application get plain adapters.
            _viewAdapterCache = new AdapterCache<revitDB.View, IView>(viewFactory.Create);
            _documentAdapterCache = new AdapterCache<revitDB.Document, IDocument>(document => new DocumentAdapter(document));
            _controlledApplicationCache = new AdapterCache<Autodesk.Revit.ApplicationServices.ControlledApplication, IControlledApplication>(application => new ControlledApplicationAdapter(application));
            _documentClosingId = -1;

            // These subscriptions are the ones Dispose removes; any event added here needs a
            // matching removal there.
            Instance.Idling += HandleRevitIdling;
            Instance.ViewActivated += HandleViewActivated;
            Instance.ViewActivating += HandleViewActivating;
            Instance.DockableFrameVisibilityChanged += HandleDockableFrameVisibilityChanged;
            Instance.ControlledApplication.DocumentClosing += ControlledApplication_DocumentClosing;
            Instance.ControlledApplication.DocumentClosed += ControlledApplication_DocumentClosed;
        }

        #region Public Methods
        public void CreateRibbonTab(string tabName)
        {
            Instance.CreateRibbonTab(tabName);
        }

        public IRibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            // Each call returns a new RibbonPanelAdapter around the panel Revit creates; the
            // overload below passes no tab name.
            return new RibbonPanelAdapter(Instance.CreateRibbonPanel(tabName, panelName));
        }

        public IRibbonPanel CreateRibbonPanel(string panelName)
        {
            return new RibbonPanelAdapter(Instance.CreateRibbonPanel(panelName));
        }

        public void RegisterDockablePane(IDockablePaneId id, string title, IDockablePaneProvider provider)
        {
            // The id must be a DockablePaneIdAdapter, or the cast throws InvalidCastException. The
            // provider is wrapped in DockablePaneProviderAdapterIn before it is passed to Revit.
            Instance.RegisterDockablePane(((DockablePaneIdAdapter)id).ToRevit(), title, new DockablePaneProviderAdapterIn(provider));
        }

        public IAddInCommandBinding CreateAddInCommandBinding(IRevitCommandId commandId)
        {
            // A null command id yields null instead of an exception, and a null binding from Revit
            // below does the same.
            if (commandId == null)
            {
                return null;
            }

            var commandBinding = Instance.CreateAddInCommandBinding(commandId.ToRevit<revitUI.RevitCommandId>());

            if (commandBinding == null)
            {
                return null;
            }

            return new AddInCommandBindingAdapter(commandBinding, _viewFactory);
        }

        public IRevitCommandId LookupRevitCommandId(string commandIdString)
        {
            // Revit returns null when no command matches the string, and that null is passed on
            // instead of being wrapped.
            var commandId = revitUI.RevitCommandId.LookupCommandId(commandIdString);

            if (commandId == null)
            {
                return null;
            }

            return new RevitCommandIdAdapter(commandId);
        }

        #endregion

        #region Public Properties
        public IControlledApplication ControlledApplication
        {
            // Reads Revit's controlled application on each access and resolves its adapter through
            // the cache.
            get { return _controlledApplicationCache.GetOrAdd(Instance.ControlledApplication); }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Builds a new UIApplicationAdapter from the sender on every idling callback, and raises
        /// the event only if something subscribed. The cast expects Revit to send a UIApplication.
        /// </summary>
        private void HandleRevitIdling(object sender, revitUIEvents.IdlingEventArgs e)
        {
            Check.IsNotNull(sender, nameof(sender));

            var revitApplication = (revitUI.UIApplication)sender;
            var application = new UIApplicationAdapter(revitApplication, _viewFactory);

            Idling?.Invoke(application, new IdlingEventArgsAdapter(e));
        }

        /// <summary>
        /// Wraps the sender the same way as idling; the pane id adapter inside the arguments is
        /// created when it is read.
        /// </summary>
        private void HandleDockableFrameVisibilityChanged(object sender, revitUIEvents.DockableFrameVisibilityChangedEventArgs e)
        {
            Check.IsNotNull(sender, nameof(sender));

            var revitApplication = (revitUI.UIApplication)sender;
            var application = new UIApplicationAdapter(revitApplication, _viewFactory);

            DockableFrameVisibilityChanged?.Invoke(application,
                new DockableFrameVisibilityChangedEventArgsAdapter(e));
        }

        private void HandleViewActivated(object sender, revitUIEvents.ViewActivatedEventArgs e)
        {
            Check.IsNotNull(sender, nameof(sender));

            // An activation with no document, or with an invalid one, is dropped without raising
            // ViewActivated, so handlers here do not receive invalid documents.
            if (e.Document == null || !e.Document.IsValidObject)
            {
                return;
            }

            var revitApplication = (revitUI.UIApplication)sender;
            var application = new UIApplicationAdapter(revitApplication, _viewFactory);

            // The active view and the document are resolved through their caches instead of being
            // wrapped afresh.
            var currentActiveView = _viewAdapterCache.GetOrAdd(e.CurrentActiveView);

            var document = _documentAdapterCache.GetOrAdd(e.Document);

            ViewActivated?.Invoke(application,
                new ViewActivatedEventArgsAdapter(currentActiveView, document));
        }

        private void HandleViewActivating(object sender, revitUIEvents.ViewActivatingEventArgs e)
        {
            Check.IsNotNull(sender, nameof(sender));

            if (e.Document == null || !e.Document.IsValidObject)
            {
                return;
            }

            var documentId = e.Document.GetHashCode();

            // Example: while document A with hash 12345 is closing, _documentClosingId is 12345,
            // so an activation for A returns here and other documents still raise ViewActivating.
            if (documentId == _documentClosingId)
            {
                return;
            }

            var revitApplication = (revitUI.UIApplication)sender;
            var application = new UIApplicationAdapter(revitApplication, _viewFactory);

            var document = _documentAdapterCache.GetOrAdd(e.Document);

            ViewActivating?.Invoke(application,
                new ViewActivatingEventArgsAdapter(document));
        }

        private void ControlledApplication_DocumentClosing(object sender, revitDBEvents.DocumentClosingEventArgs e)
        {
            Check.IsNotNull(sender, nameof(sender));

            if (e.Document == null || !e.Document.IsValidObject)
            {
                return;
            }

            // Remembering the hash and dropping the cached adapter stops ViewActivating from
            // wrapping a document that is being closed.
            _documentClosingId = e.Document.GetHashCode();
            _documentAdapterCache.Remove(e.Document);
        }

        private void ControlledApplication_DocumentClosed(object sender, revitDBEvents.DocumentClosedEventArgs e)
        {
            // Resets to -1 whichever document closed, so ViewActivating filtering stops once any
            // close completes.
            _documentClosingId = -1;
        }

        #endregion

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns here, so the handlers are removed at most once.
            if (_disposedValue)
            {
                return;
            }

            // Handlers are removed only on the explicit Dispose path, mirroring the six
            // subscriptions made in the constructor.
            if (disposing)
            {
                Instance.Idling -= HandleRevitIdling;
                Instance.ViewActivated -= HandleViewActivated;
                Instance.ViewActivating -= HandleViewActivating;
                Instance.DockableFrameVisibilityChanged -= HandleDockableFrameVisibilityChanged;
                Instance.ControlledApplication.DocumentClosing -= ControlledApplication_DocumentClosing;
                Instance.ControlledApplication.DocumentClosed -= ControlledApplication_DocumentClosed;
            }

            _disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
