/*
 * A ribbon push button as returned by IRibbonPanel.AddItem: its enabled state, label, tooltip,
 * small and large images, and a contextual help entry read and replaced through the get and set
 * methods.
 */
#region Namespaces

using System.Windows.Media;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IPushButton
    {
        #region Public Methods
        IContextualHelp GetContextualHelp();
        void SetContextualHelp(IContextualHelp contextualHelp);
        #endregion

        #region Public Properties
        bool Enabled { get; set; }
        string ItemText { get; set; }
        string ToolTip { get; set; }
        ImageSource Image { get; set; }
        ImageSource LargeImage { get; set; }
        #endregion
    }
}
