namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Result values of <see cref="ItemSelectionDialog.Show"/> methods.
    /// </summary>
    /// <seealso cref="ItemSelectionDialog.Show()"/>
    /// <seealso cref="ItemSelectionDialog.Show(OpeningScreen, bool)"/>
    public enum ItemSelectionDialogResult
    {
        /// <summary>
        /// The end user hit the confirm Identify flow.
        /// </summary>
        Confirmed,
        /// <summary>
        /// The end user hit the close button or escape key.
        /// </summary>
        Canceled,
    }

}

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This interface which can be developed by DMU (Data Management Unit) providers mainly lets you 'fill' a 
    /// menu with your updatable shortcuts.
    /// </summary>
    public interface IContextMenuCreator
    {
        /// <summary>
        /// A callback that fires when the drop-down menu is about to be shown.
        /// </summary>
        /// <param name="menu">An empty menu that will either be populated or provide a default UI when empty.</param>
        void BuildContextMenu(ContextMenu menu);
    }
}
