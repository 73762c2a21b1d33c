/*
 * Creates a Revit DockablePaneId from the Guid and returns it wrapped in a new
 * DockablePaneIdAdapter on every call.
 */
#region Namespaces

using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.APIUI.Wrappers.Impl;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Factories.Impl
{
    [ExcludeFromCodeCoverage]
    public class DockablePaneIdFactory : IDockablePaneIdFactory
    {
        public IDockablePaneId Create(Guid guid)
        {
            return new DockablePaneIdAdapter(new Revit.UI.DockablePaneId(guid));
        }
    }
}
