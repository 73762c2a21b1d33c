using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary> A Wrapper around RevitAPIUI.IFrameworkElementCreator </summary>
    [ExcludeFromCodeCoverage]
    public class FrameworkElementCreatorAdapterOut : RevitAdapter<RevitApi.UI.IFrameworkElementCreator>,
        IFrameworkElementCreator
    {
        /// <summary>
        /// Creates a new instance of the Adapter.
        /// </summary>
        /// <param name="instance">The revit implementation to delegate to.</param>
        public FrameworkElementCreatorAdapterOut(RevitApi.UI.IFrameworkElementCreator instance)
            : base(instance)
        {
        }

        /// <summary> Create a WPF framework element that implements the dockable pane UI, presumably using XAML underneath. </summary>
        /// <returns> The instantiated element of no more than 400 pixels in width. </returns>
        public FrameworkElement CreateFrameworkElement()
        {
            // This exposes a host-supplied creator through the wrapper interface and returns its
            // element as is.
            return Instance.CreateFrameworkElement();
        }
    }
}
