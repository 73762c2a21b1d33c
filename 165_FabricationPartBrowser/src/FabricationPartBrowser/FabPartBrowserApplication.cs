using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using FabricationPartBrowser.Observers;
using FabricationPartBrowser.Properties;

namespace FabricationPartBrowser
{
    /// <summary>
    /// The fabrication part browser add-in: registers the browser pane, keeps the pane in step with the active view
    /// and the pane's visibility, and owns the external event through which the pane places parts.
    /// </summary>
    public class FabPartBrowserApplication : IExternalApplication
    {
        private static FabPartBrowserApplication s_instance;
        private FabPartBrowerPane m_pane;
        private FabPartBrowserExternalEventHandler m_eventHandler;
        private UIControlledApplication m_application;

        public static FabPartBrowserApplication getInstance()
        {
            return s_instance;
        }

        public static FabPartBrowerPane getFabPartBrowerPane()
        {
            return s_instance?.m_pane;
        }

        public static FabPartBrowserExternalEventHandler getExternalEventHandler()
        {
            return s_instance?.m_eventHandler;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            s_instance = this;
            m_application = application;
            GlobalInfo.UIApp = application.getUIApplication();
            m_pane = new FabPartBrowerPane();
            application.RegisterDockablePane(FabPartBrowerPane.PaneId, m_pane.GetTitle(), new FabPartBrowserPaneProvider(m_pane));
            m_eventHandler = new FabPartBrowserExternalEventHandler();
            application.ViewActivated += OnViewActivated;
            application.DockableFrameVisibilityChanged += OnDockableFrameVisibilityChanged;
            Autodesk.Revit.AdWebServicesBase.GetInstance().AddObserver(FabricationLogoutObserver.GetInstance());
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            Autodesk.Revit.AdWebServicesBase.GetInstance().RemoveObserver(FabricationLogoutObserver.GetInstance().GetId());
            application.ViewActivated -= OnViewActivated;
            application.DockableFrameVisibilityChanged -= OnDockableFrameVisibilityChanged;
            m_eventHandler.Destroy();
            s_instance = null;
            return Result.Succeeded;
        }

        /// <summary>A cloud configuration may become reachable: the page is read again from the active document.</summary>
        public void HandleLogIn()
        {
            if (GlobalInfo.CurrentDoc != null)
                m_pane.OnFabricationConfigurationChanged(GlobalInfo.CurrentDoc);
        }

        /// <summary>A cloud configuration is no longer reachable: the page is disabled until the next sign-in.</summary>
        public void HandleLogOut()
        {
            m_pane.EnableBrowserPage(false);
        }

        private void OnViewActivated(object sender, ViewActivatedEventArgs e)
        {
            m_pane.OnViewActivated(e.CurrentActiveView);
        }

        private void OnDockableFrameVisibilityChanged(object sender, DockableFrameVisibilityChangedEventArgs e)
        {
            if (e.PaneId == FabPartBrowerPane.PaneId && e.DockableFrameShown && GlobalInfo.CurrentDoc != null)
                m_pane.OnDockableFrameVisibilityChanged(GlobalInfo.CurrentDoc, false);
        }
    }
}
