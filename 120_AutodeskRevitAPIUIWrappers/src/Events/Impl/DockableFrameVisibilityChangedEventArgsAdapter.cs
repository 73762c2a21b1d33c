/*
 * Wraps Revit's dockable-frame visibility arguments behind the wrapper interface.
 * DockableFrameShown reads through to the Revit object, while PaneId builds a new
 * DockablePaneIdAdapter on every read, so repeated reads yield distinct adapter instances.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using revitUIEvents = Autodesk.Revit.UI.Events;
using Autodesk.Revit.API.Wrappers;

namespace Autodesk.Revit.APIUI.Wrappers.Events.Impl
{
    [ExcludeFromCodeCoverage]
    public class DockableFrameVisibilityChangedEventArgsAdapter : RevitAdapter<revitUIEvents.DockableFrameVisibilityChangedEventArgs>, IDockableFrameVisibilityChangedEventArgs
    {
        public DockableFrameVisibilityChangedEventArgsAdapter(revitUIEvents.DockableFrameVisibilityChangedEventArgs instance) : base(instance)
        {
        }

        public bool DockableFrameShown => Instance.DockableFrameShown;

        public IDockablePaneId PaneId => new DockablePaneIdAdapter(Instance.PaneId);
    }
}
