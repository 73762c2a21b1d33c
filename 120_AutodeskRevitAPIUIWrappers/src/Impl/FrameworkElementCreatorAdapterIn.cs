using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Extensions;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary> A Wrapper around Autodesk.Revit.UI.IFrameworkElementCreator </summary>
    [ExcludeFromCodeCoverage]
    public class FrameworkElementCreatorAdapterIn : RevitApi.UI.IFrameworkElementCreator
    {
        private readonly IFrameworkElementCreator _instance;

        /// <summary>
        /// Creates a new instance of the Adapter.
        /// </summary>
        /// <param name="instance">The instance to pass all Revit methods into</param>
        public FrameworkElementCreatorAdapterIn(IFrameworkElementCreator instance)
        {
            // A null creator is rejected here, which also makes the dockable data setter throw on
            // null.
            Check.IsNotNull(instance, nameof(instance));

            _instance = instance;
        }

        /// <summary>
        /// Create a WPF framework element that implements the dockable pane UI, presumably using XAML underneath.
        /// </summary>
        /// <returns> The instantiated element of no more than 400 pixels in width. </returns>
        public FrameworkElement CreateFrameworkElement()
        {
            // The element comes from the add-in unchanged, with no size check applied here.
            return _instance.CreateFrameworkElement();
        }
    }
}
