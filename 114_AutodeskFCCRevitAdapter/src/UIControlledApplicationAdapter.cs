/*
 * Wraps a Revit UIControlledApplication, giving abstraction access to its controlled application,
 * add-in id and command registry, and registering dockable panes with it.
 */
using System;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.UI;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IUIControlledApplication"/>.
    /// </summary>
    public class UIControlledApplicationAdapter : IUIControlledApplication
    {
        private readonly UIControlledApplication _application;
        private readonly CommandRegistryAdapter _commandRegistry;
        private readonly ControlledApplicationAdapter _controlledApplication;

        public UIControlledApplicationAdapter(UIControlledApplication application)
        {
            _application = application;
            // The command registry and controlled-application wrappers are built once here and
            // returned as the same instances on every read. ActiveAddInId, by contrast, is wrapped
            // anew each time.
            _commandRegistry = new CommandRegistryAdapter(application);
            _controlledApplication = new ControlledApplicationAdapter(application.ControlledApplication);
        }
        public IControlledApplication ControlledApplication => _controlledApplication;

        public IAddInId ActiveAddInId => new AddInIdAdapter(_application.ActiveAddInId);

        public ICommandRegistry CommandRegistry => _commandRegistry;

        public void RegisterDockablePane(
            IDockablePaneId id,
            string title,
            object provider)
        {
            // The provider arrives as object. Only an IDockablePaneProvider is registered; any
            // other value, null included, makes the call do nothing.
            if (provider is IDockablePaneProvider dockablePaneProvider)
            {
                // The abstraction id is turned into a native DockablePaneId through its Guid.
                _application.RegisterDockablePane(
                    new DockablePaneId(id.Guid),
                    title,
                    dockablePaneProvider);
            }
        }
    }
}
