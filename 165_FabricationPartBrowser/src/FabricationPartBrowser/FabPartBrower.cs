/*
 * Hosts a Revit dockable pane whose WPF page is created lazily, and forwards view, configuration,
 * selection and swap-out notifications to that page only once it exists. During multi-point
 * routing it switches a shared EditorInteraction between Dismiss and KeepAlive. Worker classes
 * check service and button data, then place fabrication parts from a service button or an item
 * file. Workers run through one external event handler: it accepts a new worker only when none is
 * pending, raises a journalable ExternalEvent, and clears the worker after execution so the next
 * request can go through. A wrapper posts Revit commands only when a UI application is set and no
 * journal is being played back.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using FabricationPartBrowser.Utility;
using FabricationPartBrowser.Properties;
using Autodesk.Revit.UI.Events;

namespace FabricationPartBrowser
{
    using EditorInteractionType = Autodesk.Revit.UI.EditorInteractionType;

    public class FabPartBrowerPane
    {
        /// <summary>
        /// Built once from a fixed GUID, so the static accessor and GetPaneId on every instance
        /// name the same pane registration.
        /// </summary>
        public static DockablePaneId PaneId { get { return m_PaneId; } }

        public DockablePaneId GetPaneId()
        {
            return m_PaneId;
        }

        public FabPartBrowserPage BrowserPage
        {
            get
            {
                // The page is created on the first read of this property. Until then m_Page stays
                // null, and the forwarding methods below do nothing because they test m_Page
                // rather than this property.
                if (m_Page == null)
                    m_Page = new FabPartBrowserPage();
                return m_Page;
            }
        }

        public System.Windows.Controls.Page GetPage()
        {
            return BrowserPage;
        }

        public EditorInteraction GetEditorInteraction()
        {
            // Returns the same object that DismissEditor changes, so a holder of this reference
            // sees later Dismiss/KeepAlive switches.
            return m_EditorInteraction;
        }

        public bool IsPaneShown(UIApplication uiApp)
        {
            DockablePane pane = uiApp.GetDockablePane(m_PaneId);
            return pane.IsShown();
        }

        public void Show(UIApplication uiApp)
        {
            DockablePane pane = uiApp.GetDockablePane(m_PaneId);

            // If Revit returns no pane for the id, Show does nothing and reports nothing; Hide
            // works the same way.
            if (pane != null)
            {
                pane.Show();
            }
        }

        public void Hide(UIApplication uiApp)
        {
            DockablePane pane = uiApp.GetDockablePane(m_PaneId);
            if (pane != null)
            {
                pane.Hide();
            }
        }


        public string GetTitle()
        {
            return Resources.StringFabPartBrowserTitle;
        }

        public void OnViewActivated(View view)
        {
            // The page is reinitialised from the activated view's document. This is the same
            // InitPage call that a fabrication configuration change makes.
            Document doc = view.Document;
            if (m_Page != null)
                m_Page.InitPage(doc);
        }

        public void OnDockableFrameVisibilityChanged(Document doc, bool forceUpdate)
        {
            // A visibility change calls UpdatePage and passes forceUpdate through, rather than
            // running a full InitPage.
            if (m_Page != null)
                m_Page.UpdatePage(doc, forceUpdate);
        }

        public void OnFabricationConfigurationChanged(Document doc)
        {
            if (m_Page != null)
                m_Page.InitPage(doc);
        }

        /// <summary>
        /// Focus activation currently has no effect.
        /// </summary>
        public void OnFocusActivated()
        {

        }

        public void EnableBrowserPage(bool enable)
        {
            if (m_Page != null)
                m_Page.EnablePage(enable);
        }

        public void OnFabricationPartSelectedShowService(int serviceId, ElementId partTypeId)
        {
            if (m_Page != null)
                m_Page.ShowService(serviceId, partTypeId);
        }

        public void ShowRouteAndFillPane(Document doc, FabricationPartBrowserChangedEventArgs args)
        {
            if (m_Page != null)
                m_Page.ShowRouteAndFillPane(doc, args);
        }

        public void ShowServiceSwapOutPane(Document doc, FabricationPartBrowserChangedEventArgs args)
        {
            if (m_Page != null)
                m_Page.ShowServiceSwapOutPane(doc, args);
        }

        public void ShowSizeSwapOutPane(Document doc, FabricationPartBrowserChangedEventArgs args)
        {
            if (m_Page != null)
                m_Page.ShowSizeSwapOutPane(doc, args);
        }

        public void AddPartsToListView(FabricationPartBrowserChangedEventArgs args)
        {
            if (m_Page != null)
                m_Page.AddPartsToListView(args);
        }

        public void UpdatePartsInListView(FabricationPartBrowserChangedEventArgs args)
        {
            if (m_Page != null)
                m_Page.UpdatePartsInListView(args);
        }

        public void CloseRouteAndFillPane()
        {
            if (m_Page != null)
                m_Page.CloseRouteAndFillPane();
        }

        public void CloseServiceSwapOutPane()
        {
            if (m_Page != null)
                m_Page.CloseServiceSwapOutPane();
        }

        public void CloseSizeSwapOutPane()
        {
            if (m_Page != null)
                m_Page.CloseSizeSwapOutPane();
        }

        public void SetMultiPointRouting(bool isRouting)
        {
            // The page is told first, then the editor mode is set to the opposite of isRouting.
            // For example, isRouting true calls DismissEditor(false), giving KeepAlive; isRouting
            // false gives Dismiss again.
            m_Page.SetMultiPointRouting(isRouting);  
            DismissEditor(!isRouting);
        }

        public void DismissEditor(bool bDismiss)
        {
            // true sets Dismiss and false sets KeepAlive; the object starts as Dismiss.
            if (bDismiss)
            {
                m_EditorInteraction.InteractionType = EditorInteractionType.Dismiss;
            }
            else
            {
                m_EditorInteraction.InteractionType = EditorInteractionType.KeepAlive;
            }
            
        }
        private static DockablePaneId m_PaneId = new DockablePaneId(new Guid("D93B70B5-D3E5-400D-998E-012777D9325A"));
        private EditorInteraction m_EditorInteraction = new EditorInteraction(EditorInteractionType.Dismiss);
        /// <summary>
        /// Stays null until BrowserPage is first read.
        /// </summary>
        private FabPartBrowserPage m_Page = null;
    }
    internal class PostCommandWrapper
    {
        public static void postCommand(PostableCommand command)
        {
            // If there is no UI application or a journal is being played back, the command is
            // dropped silently. Otherwise the postable enum is resolved to a RevitCommandId and
            // posted.
            if (GlobalInfo.UIApp != null && !GlobalInfo.IsPlayingback)
            {
                GlobalInfo.UIApp.PostCommand(RevitCommandId.LookupPostableCommandId(command));
            }
        }
    }

    /// <summary>
    /// Runs inside FabPartBrowserExternalEventHandler.Execute, so the part is placed within Revit's
    /// API context.
    /// </summary>
    public class MouseLeftButtonUpSelectFabPartTypeEventHandler : IExternalEventWorker
    {
        public FabricationServiceButton FabServiceButton { get; set; }

        public string GetName() { return "MouseLeftButtonUpSelectFabPartTypeEventHandler"; }
        public string GetDescription() { return "Select fabrication part type with mouse left button up event."; }

        public void Execute(UIApplication revitApp)
        {
            // With no button set, nothing happens and nothing is journalled.
            if (FabServiceButton != null)
            {
                int serviceId = FabServiceButton.ServiceId;
                int paletteIndex = FabServiceButton.PaletteIndex;
                int buttonIndex = FabServiceButton.ButtonIndex;

                // The service id must be positive and both indices non-negative. For example,
                // serviceId 0 or buttonIndex -1 writes a journal comment and places nothing.
                if ((serviceId <= 0) || (paletteIndex < 0) || (buttonIndex < 0))
                {
                    JournalWriterHelper.GeneralComment("Invalid fabrication service button data");
                    return;
                }

                Document doc = revitApp.ActiveUIDocument.Document;
                UIFabricationUtils.PlaceFabricationPart(doc, FabServiceButton);
            }
        }
    }

    public class MouseLeftButtonUpSelectFabItemFileEventHandler : IExternalEventWorker
    {
        /// <summary>
        /// ServiceId defaults to 0, so it must be set before raising; otherwise the check below
        /// rejects the request.
        /// </summary>
        public FabricationItemFile FabItemFile { get; set; }
        public int ServiceId { get; set; }

        public string GetName() { return "MouseLeftButtonUpSelectItemFileEventHandler"; }
        public string GetDescription() { return "Select fabrication item file with mouse left button up event."; }

        public void Execute(UIApplication revitApp)
        {
            if (FabItemFile != null)
            {
                if (ServiceId <= 0)
                {
                    JournalWriterHelper.GeneralComment("Invalid fabrication item file service data");
                    return;
                }
                
                Document doc = revitApp.ActiveUIDocument.Document;
                UIFabricationUtils.PlaceFabricationPart(doc, ServiceId, FabItemFile);
            }
        }
    }


    /// <summary>
    /// Same checks and placement as the mouse-up worker; only the name and description differ,
    /// marking an API-driven selection.
    /// </summary>
    public class SelectFabPartTypeEventHandler : IExternalEventWorker
    {
        public FabricationServiceButton FabServiceButton { get; set; }

        public string GetName() { return "SelectFabPartTypeEventHandler"; }
        public string GetDescription() { return "Select fabrication part type with API."; }

        public void Execute(UIApplication revitApp)
        {
            if (FabServiceButton != null)
            {
                int serviceId = FabServiceButton.ServiceId;
                int paletteIndex = FabServiceButton.PaletteIndex;
                int buttonIndex = FabServiceButton.ButtonIndex;

                if ((serviceId <= 0) || (paletteIndex < 0) || (buttonIndex < 0))
                {
                    JournalWriterHelper.GeneralComment("Invalid fabrication service button data");
                    return;
                }
                
                Document doc = revitApp.ActiveUIDocument.Document;
                UIFabricationUtils.PlaceFabricationPart(doc, FabServiceButton);

            }
        }
    }

    public class FabPartBrowserExternalEventHandler : IExternalEventHandler
    {
        public IExternalEventWorker Worker { get; set; }

        /// <summary>
        /// True from a successful RaiseEvent until Execute clears Worker; while true, further
        /// raises are refused.
        /// </summary>
        public bool InUsing { get { return Worker != null; } }

        private ExternalEvent m_event;

        public FabPartBrowserExternalEventHandler()
        {
            // Each handler instance owns one journalable ExternalEvent bound to itself.
            m_event = ExternalEvent.CreateJournalable(this);
            Worker = null;
        }

        public void Destroy()
        {
            // Disposes the ExternalEvent created in the constructor.
            m_event.Dispose();
        }

        /// <summary>
        /// Calls to these hooks are dropped unless DEBUG is defined. Each one only computes the
        /// worker's name, or an error text, into a local.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void OnEventWorkerBegin()
        {
            string workerName = Worker != null ? Worker.GetName() : "Error: OnEventWorkerBegin empty.";
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public void OneEventWorkerEnd()
        {
            string workerName = Worker != null ? Worker.GetName() : "Error: OneEventWorkerEnd empty.";
        }


        [System.Diagnostics.Conditional("DEBUG")]
        public void OnRaiseEventBegin()
        {
            string workerName = Worker != null ? Worker.GetName() : "Error: OnRaiseEventBegin empty.";
        }

        public bool RaiseEvent(IExternalEventWorker theWorker)
        {
            // Only one worker may be pending at a time; a second raise before Execute runs returns
            // false and leaves the first worker in place.
            if (InUsing)
                return false;

            if (theWorker == null)
                return false;

            // The worker is stored before Raise so that Execute, which Revit calls later, can find
            // it.
            Worker = theWorker;
            ExternalEventRequest ret = m_event.Raise();
            // Any result other than Accepted (Pending, Denied or TimedOut) clears the worker.
            // Otherwise InUsing would stay true and block every later raise.
            if (ret != ExternalEventRequest.Accepted)
            {
                Worker = null;
                return false;
            }
            return true;
        }

        public void Execute(UIApplication app)
        {
            try
            {
                // During journal playback, playback state is updated before the worker runs.
                if (GlobalInfo.IsPlayingback)
                    GlobalInfo.UpdateJournalPlayback();
                // Any exception from the worker is caught and discarded, so control always reaches
                // the line that clears Worker.
                Worker.Execute(app);
            }
            catch (Exception)
            {
            }

            // Clearing the worker sets InUsing back to false. Without this, every later RaiseEvent
            // would return false.
            Worker = null;


        }

        public string GetName()
        {
            return "FabPartBrowserExternalEventHandler";
        }
    }
}
