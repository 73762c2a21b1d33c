using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.Helpers;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the DockablePaneState adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DockablePaneStateAdapter : RevitAdapter<RevitApi.UI.DockablePaneState>, IDockablePaneState
    {
        /// <summary>
        /// Creates a new instance of the DockablePaneStateAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public DockablePaneStateAdapter(RevitApi.UI.DockablePaneState instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public DockPosition DockPosition
        {
            // The dock position is converted in both directions, so every host value needs a
            // matching wrapper enum member.
            get => EnumConverter.Convert<RevitApi.UI.DockPosition, DockPosition>(Instance.DockPosition);
            set => Instance.DockPosition = EnumConverter.Convert<DockPosition, RevitApi.UI.DockPosition>(value);
        }

        /// <inheritdoc/>
        public int MinimumWidth
        {
            get => Instance.MinimumWidth;
            // The width is passed through unchanged, and the host applies its own limits.
            set => Instance.MinimumWidth = value;
        }
    }
}
