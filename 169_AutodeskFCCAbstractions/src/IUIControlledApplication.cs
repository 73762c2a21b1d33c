namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Available during startup, before any document is open.
    /// </summary>
    public interface IUIControlledApplication
    {
        IControlledApplication ControlledApplication { get; }

        /// <summary>
        /// Registers a pane under its id so GetDockablePane can find it later.
        /// </summary>
        void RegisterDockablePane(IDockablePaneId id, string title, object provider);

        /// <summary>
        /// The command registry - by requesting it you are registering a new command with Revit. 
        /// Requesting the CommandRegistry for the first time in the IExternalApplication.OnStartup
        /// enables you to create ContextualHelp for the ribbon command in the RTF file, which is necessary for 
        /// Revit to raise CanExecute during the lifetime of the session.
        /// </summary>
        ICommandRegistry CommandRegistry { get; }

        /// <summary>
        /// The active add-in Id.
        /// </summary>
        IAddInId? ActiveAddInId { get; }
    }
}
