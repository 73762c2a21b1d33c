using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary> A Wrapper around Autodesk.Revit.UI.IDockablePaneProvider </summary>
    [ExcludeFromCodeCoverage]
    public class DockablePaneProviderAdapterIn : RevitApi.UI.IDockablePaneProvider
    {
        private readonly IDockablePaneProvider _instance;

        /// <summary> Creates a new instance of the Adapter. </summary>
        /// <param name="instance"> The instance to pass all Revit methods into </param>
        public DockablePaneProviderAdapterIn(IDockablePaneProvider instance)
        {
            Check.IsNotNull(instance, nameof(instance));

            _instance = instance;
        }

        /// <summary> One time setup of the dockable pane </summary>
        /// <param name="data"> Data used to register and setup the content of the dockable pane </param>
        public void SetupDockablePane(RevitApi.UI.DockablePaneProviderData data)
        {
            // The host calls this once at registration, and the add-in receives a wrapped data
            // object whose setters write straight back to the host.
            _instance.SetupDockablePane(new DockablePaneProviderDataAdapter(data));
        }
    }
}
