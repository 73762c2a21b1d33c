using Autodesk.Revit.DB;
using System.Windows;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// The interface developers can use to provide FrameworkElement into Revit UI for IPanelProvider.
    /// </summary>
    public interface IFrameworkElementCreator {
        /// <summary>
        /// This function provides the client a method to create Framework Element.
        /// </summary>
        /// <returns>A new created FrameworkElement. It must not be null.</returns>
        FrameworkElement CreateFrameworkElement();
    }
}
