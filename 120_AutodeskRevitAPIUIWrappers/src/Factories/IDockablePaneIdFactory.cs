/*
 * Creates a dockable pane identifier wrapper from a given Guid value.
 */
#region Namespaces

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Factories
{
    public interface IDockablePaneIdFactory
    {
        IDockablePaneId Create(Guid guid);
    }
}
