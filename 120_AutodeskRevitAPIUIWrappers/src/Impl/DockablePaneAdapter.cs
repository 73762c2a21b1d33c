using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the DockablePane adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DockablePaneAdapter : RevitAdapter<RevitApi.UI.DockablePane>, IDockablePane
    {
        /// <summary>
        /// Creates a new instance of the DockablePaneAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public DockablePaneAdapter(RevitApi.UI.DockablePane instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public void Hide()
        {
            Instance.Hide();
        }

        /// <inheritdoc/>
        public bool IsShown()
        {
            // The host is queried on every call, so the result reflects the pane's current state
            // rather than a cached value.
            return Instance.IsShown();
        }

        /// <inheritdoc/>
        public void Show()
        {
            Instance.Show();
        }
    }
}
