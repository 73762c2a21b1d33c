using System;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Represents the identification of a DockablePane.
    /// </summary>
    public interface IDockablePaneId : IEquatable<IDockablePaneId>
    {
        /// <summary>
        /// The GUID of the dockable pane.
        /// </summary>
        Guid Guid { get; }
    }
}
