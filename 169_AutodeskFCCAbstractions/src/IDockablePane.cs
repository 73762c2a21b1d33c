namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// This class is an abstract representation of the Dockable Panes for 
    /// the Autodesk.Revit.UI.DockablePane class.
    /// </summary>
    public interface IDockablePane
    {
        /// <summary>
        /// Invokes 'Hide' function of dockable pane.
        /// </summary>
        void Hide();

        /// <summary>
        /// Invokes 'IsShown' function of dockable pane.
        /// </summary>
        bool IsShown();
        
        /// <summary>
        /// Invokes 'Show' function of dockable pane.
        /// </summary>
        void Show();
    }
}
