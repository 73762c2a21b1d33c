using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit.UI;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the DockablePaneStatic adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DockablePaneStaticAdapter : IDockablePaneStatic
    {
        /// <summary>
        /// Creates a new instance of the DockablePaneStaticAdapter.
        /// </summary>
        public DockablePaneStaticAdapter()
        {
            // No internal state necessary
        }

        /// <summary>
        /// Provides information about the existence of a dockable pane with a given identifier.
        /// </summary>
        /// <param name="id">Unique identifier with which the dockable pane was registered.</param>
        /// <returns>True if a dockable pane with the specified id was previously registered, false otherwise.</returns>
        public bool PaneExists(IDockablePaneId id)
        {
            // A null id is rejected here before the host API is reached.
            id = id ?? throw new ArgumentNullException(nameof(id));

            // This calls the host's static API, which is why the adapter needs no state of its
            // own.
            return RevitApi.DockablePane.PaneExists(id.ToRevit<RevitApi.DockablePaneId>());
        }
    }
}
