/*
 * Identifies a dockable pane by Guid and supports equality between identifiers.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IDockablePaneId : IRevitAdapter, IEquatable<IDockablePaneId>
    {
        Guid Guid { get; }
    }
}
