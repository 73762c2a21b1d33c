/*
 * Hosts the sizing calculator as a dockable pane. Startup builds the duct and pipe panels and the
 * page, registers the pane, and subscribes to theme, selection, view, document-change and
 * document-closing events. The selection, view and document-change handlers act only while the
 * pane is shown. AcquireContext builds one shared RevitDocumentContext on first use and wires the
 * selection, unit settings and duct settings into the page and both panels; later calls only point
 * that context at the current document. Closing a document tears these bindings down, so the next
 * event builds them afresh.
 */
using System;
using System.Linq;
using System.Windows;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.Addin.MEPSizingCalculator {
    public class Application : IExternalApplication {
        //Per-session MEPSizingCalculator dockable pane
        public ViewModels.MEPSizingCalculator page;

        private UIControlledApplication _uiControlledApplication;
        /// <summary>
        /// One context shared by every handler; it is null until the first AcquireContext and set
        /// to null again when a document closes.
        /// </summary>
        private RevitDocumentContext _ctx;
        /// <summary>
        /// Built from _ctx, handed to the page and both panels, and disposed on document close.
        /// </summary>
        private UnitSettingsView _unitSettings;

        //Pane identifier for the MEPSizingCalculator
        public static DockablePaneId PaneId
            => new DockablePaneId(new Guid("D93B70B5-D3E5-400D-1111-012777D9325A"));
        
        /// <summary>
        /// The panels live for the whole session and outlive each context, so rows loaded into them
        /// survive a document closing.
        /// </summary>
        public readonly DuctSizingPanel _ductPanel = new DuctSizingPanel();
        public readonly PipeSizingPanel _pipePanel = new PipeSizingPanel();

        /// <summary>
        /// Latest raw references from the host selection; each SizableSelection built in
        /// AcquireContext wraps this one instance, so it is cleared, never replaced.
        /// </summary>
        private readonly RevitSelection _rawSelection = new RevitSelection();

        // Files of this add-in's namespaces that call Application.PostInHouseDbgWarn find this class
        // before the host's Application: pass the warning on.
        internal static void PostInHouseDbgWarn(string message) => ApplicationServices.Application.PostInHouseDbgWarn(message);
        internal static void PostInHouseDbgWarn(string message, string owner, string date) => ApplicationServices.Application.PostInHouseDbgWarn(message, owner, date);
        internal static void PostInHouseDbgWarn(string message, string owner, string date, int line, string file) => ApplicationServices.Application.PostInHouseDbgWarn(message, owner, date, line, file);

        public Result OnStartup(UIControlledApplication application) {
            //Skip Family Editor
            if (application.ControlledApplication.Product == Autodesk.Revit.ApplicationServices.ProductType.FamilyFramework) {
                // Leaves page null, which makes OnShutdown return before touching any handler.
                return Result.Succeeded;
            }

            _uiControlledApplication                                                               = application;
            _ductPanel.CreateExternalEvents();
            _pipePanel.CreateExternalEvents();
            // The duct panel is passed both as the page's panel and to the state, which also
            // receives this application.
            page                                                                                   = new ViewModels.MEPSizingCalculator(_ductPanel,
                                                                                                                             new MEPSizingCalculatorState(_ductPanel, this));
            // The page becomes the pane's content, so its IsVisibleChanged below tracks the pane
            // being shown or hidden.
            application.RegisterDockablePane(PaneId, Resource.WindowTitle, page);
            application.ThemeChanged += page.OnThemeChanged;
            application.SelectionChanged += OnSelectionChanged;
            application.getUIApplication().ViewActivated += OnViewActivated;
            application.ControlledApplication.DocumentChanged += OnDocumentChanged;
            application.ControlledApplication.DocumentClosing += OnDocumentClosing;
            page.IsVisibleChanged += OnPaneVisibilityChanged;

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application) {
            // Nothing was subscribed when startup skipped the Family Editor.
            if (page == null) return Result.Succeeded;
            application.ThemeChanged -= page.OnThemeChanged;
            application.SelectionChanged -= OnSelectionChanged;
            application.getUIApplication().ViewActivated -= OnViewActivated;
            page.IsVisibleChanged -= OnPaneVisibilityChanged;
            if (application.ControlledApplication != null)
            {
                application.ControlledApplication.DocumentChanged -= OnDocumentChanged;
                application.ControlledApplication.DocumentClosing -= OnDocumentClosing;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Ignored while the pane is hidden or the event has no document.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (GetIfVisible() is null)
                return;

            var doc = e.GetDocument();
            if (doc is null)
                return;

            // Acquired before the update, so on the first selection the wrapping SizableSelection
            // and the context it wraps with already exist when the references change.
            AcquireContext(doc);

            // Store raw selection immediately
            _rawSelection.Update(e.GetReferences().ToList());
        }

        private void OnViewActivated(object sender, ViewActivatedEventArgs e) {
            var pane = GetIfVisible();
            if (pane is not null) {
                // A family document makes the pane hide itself instead of showing stale data.
                var doc = GetDocumentIfSupported(e.Document);
                if (doc is null) {
                    pane.Hide();
                    return;
                }

                AcquireContext(doc);
                // Units and page are refreshed on every activation, since the new view may belong
                // to another document with other unit settings.
                _unitSettings?.RefreshUnits();
                page?.InitializePage();
            }
        }

        private void OnDocumentChanged(object sender, DocumentChangedEventArgs e) {
            var pane = GetIfVisible();
            if (pane is null)
                return;

            var doc = GetDocumentIfSupported(e.GetDocument());
            if (doc is null) {
                pane.Hide();
                return;
            }

            // The context receives the modified element ids after it is pointed at the changed
            // document.
            AcquireContext(doc).OnDocumentChanged(e.GetModifiedElementIds());
        }

        /// <summary>
        /// Returns the context for a given document, creating it if one doesn't exist yet
        ///
        /// Once the context is created it rebuilds the other classes
        /// that are dependent upon it.
        ///
        /// If a context already exists, it is updated with the given document.
        /// 
        /// </summary>
        private RevitDocumentContext AcquireContext(Autodesk.Revit.DB.Document doc) {
            // First call after startup or after a document closed: build everything that depends
            // on the context.
            if (_ctx == null) {
                _ctx = new RevitDocumentContext(doc);

                if (page != null) {
                    // The lambda reads the _ctx field when it runs, not when it is built, so
                    // TryWrap uses whichever context is current; references it cannot wrap drop
                    // out through OfType, e.g. three references of which two wrap give a two-item
                    // list.
                    page.MEPSizingCalculatorState._sizableSelection = new SizableSelection(
                        _rawSelection,
                        refs => refs.Select(r => ISizableElement.TryWrap(_ctx, r))
                                    .OfType<ISizableElement>().ToList()
                                    );

                    // Detached again in OnDocumentClosing before the selection is dropped.
                    page.MEPSizingCalculatorState._sizableSelection.PropertyChanged +=
                        page.MEPSizingCalculatorState.OnSizableSelectionChanged;

                    _ductPanel.BindSizableSelection(page.MEPSizingCalculatorState._sizableSelection);
                    _pipePanel.BindSizableSelection(page.MEPSizingCalculatorState._sizableSelection);
                }
                
                _unitSettings = new UnitSettingsView(_ctx);
                page?.SetUnitSettings(_unitSettings);
                _ductPanel.BindUnitSettings(_unitSettings);
                _pipePanel.BindUnitSettings(_unitSettings);

                _ductPanel.BindDuctSettings(new DuctSettingsView(_ctx));

                // Defaults load only into an empty duct table, so rows kept in the session-long
                // panel are not replaced when a document reopens.
                if (!_ductPanel.Table.AllRows.Any())
                    LoadDuctDefaults(doc);
            }
            else
                _ctx.UpdateDocument(doc);

            return _ctx;
        }

        /// <summary>
        /// Puts the duct panel in rectangular mode and fills it with only the rectangular design
        /// sizes the document defines.
        /// </summary>
        private void LoadDuctDefaults(Autodesk.Revit.DB.Document doc) {
            _ductPanel.ShapeMode = typeof(RectangularProfile);

            var rectangularProfiles = SizingCalculatorWrapper
                                     .GetDesignDuctSizes(doc)
                                     .Where(p => p is RectangularProfile)
                                     .ToList();
            _ductPanel.LoadProfiles(rectangularProfiles);
        }

        private void OnPaneVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Hiding the pane does nothing; showing it syncs context, units and page with the
            // active document, if that document is supported.
            if (e.NewValue is true) {
                var doc = GetDocumentIfSupported(_uiControlledApplication?.getUIApplication()?.ActiveUIDocument?.Document);

                if (doc != null) {
                    AcquireContext(doc);
                    _unitSettings?.RefreshUnits();
                    page?.InitializePage();
                }
            }
        }
        
        /// <summary>
        /// Runs whether or not the pane is shown, resetting the page and dropping the context so
        /// the next event rebuilds it for whatever document is active.
        /// </summary>
        private void OnDocumentClosing(object sender, DocumentClosingEventArgs e) {
            page?.ResetInitializedPage();
            
            _unitSettings?.Dispose();
            _unitSettings = null;
            _ctx = null;

            if (page?.MEPSizingCalculatorState._sizableSelection != null) {
                // Both panels are unbound first so neither keeps the old selection.
                _ductPanel.BindSizableSelection(null);
                _pipePanel.BindSizableSelection(null);
                
                if (page != null) { 
                    page.MEPSizingCalculatorState._sizableSelection.PropertyChanged -= page.MEPSizingCalculatorState.OnSizableSelectionChanged;
                    page.MEPSizingCalculatorState._sizableSelection = null;
                }
            }

            // Cleared last so references from the closed document are not wrapped by a later
            // context.
            _rawSelection.Clear();
        }
        
        /// <summary>
        /// Returns the pane only when it is shown, and null otherwise or before startup has stored
        /// the application.
        /// </summary>
        private DockablePane GetIfVisible() {
            var pane = _uiControlledApplication?.getUIApplication()?.GetDockablePane(PaneId);
            return pane is { } p && p.IsShown() ? p : null;
        }
        
        /// <summary>
        /// Null for a missing document or a family document; other documents pass through
        /// unchanged.
        /// </summary>
        private static Autodesk.Revit.DB.Document? GetDocumentIfSupported(Autodesk.Revit.DB.Document? document) {
            if (document is { } d && !d.IsFamilyDocument) return d;
            return null;
        }
    }
}
