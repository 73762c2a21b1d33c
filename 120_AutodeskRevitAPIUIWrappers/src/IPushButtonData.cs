/*
 * Describes a push button before it is added to a ribbon panel: its images, tooltip, availability
 * class name, and the contextual help attached through SetContextualHelp.
 */
#region Namespaces

using System.Windows.Media;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IPushButtonData : IRevitAdapter
    {
        #region Public Methods
        void SetContextualHelp(IContextualHelp contextualHelp);
        #endregion

        #region Public Properties

        string AvailabilityClassName { get; set; }
        ImageSource Image { get; set; }
        ImageSource LargeImage { get; set; }
        string ToolTip { get; set; }

        #endregion
    }
}
