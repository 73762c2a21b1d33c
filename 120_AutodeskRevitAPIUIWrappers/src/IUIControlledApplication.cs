/*
 * The controlled application surface. It raises wrapped idling, view-activation and dockable-frame
 * events, builds ribbon tabs and panels, registers dockable panes, and binds or looks up Revit
 * commands. The adapter shown returns null from CreateAddInCommandBinding and LookupRevitCommandId
 * when there is no command or binding, so callers should expect null.
 */
#region Namespaces

using System;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Events;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IUIControlledApplication : IRevitAdapter
    {
        event EventHandler<IDockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;
        event EventHandler<IIdlingEventArgs> Idling;
        event EventHandler<IViewActivatedEventArgs> ViewActivated;
        event EventHandler<IViewActivatingEventArgs> ViewActivating;

        #region Public Methods
        Autodesk.Revit.API.Wrappers.ApplicationServices.IControlledApplication ControlledApplication { get; }

        IRibbonPanel CreateRibbonPanel(string tabName, string panelName);
        IRibbonPanel CreateRibbonPanel(string panelName);
        void CreateRibbonTab(string tabName);
        void RegisterDockablePane(IDockablePaneId id, string title, IDockablePaneProvider provider);
        IAddInCommandBinding CreateAddInCommandBinding(IRevitCommandId commandId);
        IRevitCommandId LookupRevitCommandId(string commandIdString);
        #endregion
    }
}
