using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Application.UserInterface
{
    // This class implements IDockablePaneProvider and registers with the UIApplication OnStartup to activate the dockable plg-in panel Pane.axml
    public class PaneCreator : IDockablePaneProvider
    {
        /// <summary>
        /// This stays null until Revit calls SetupDockablePane, which it may delay until the pane
        /// is first needed.
        /// </summary>
        public Pane? AssistantPane { get { return m_pane; } }
        private Pane m_pane;
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            // Panel to hold control for PaneCreator
            m_pane = new Pane();
            data.FrameworkElement = m_pane;

            // Initial state: dock position, minimum width
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Right;
            // Revit enforces a minimum width of 300 for the pane.
            data.InitialState.MinimumWidth = 300;
            data.VisibleByDefault = true;
        }
    }
}
