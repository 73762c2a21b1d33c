/*
 * Returns a new DockablePaneStateAdapter around a freshly constructed Revit DockablePaneState each
 * time Create is called.
 */
#region Namespaces

using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.APIUI.Wrappers.Impl;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Factories.Impl
{
    [ExcludeFromCodeCoverage]
    public class DockablePaneStateFactory : IDockablePaneStateFactory
    {
        public IDockablePaneState Create()
        {
            return new DockablePaneStateAdapter(new Revit.UI.DockablePaneState());
        }
    }
}
