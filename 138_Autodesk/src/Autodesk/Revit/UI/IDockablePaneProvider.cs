namespace Autodesk.Revit.UI {
    /// <summary>
    /// The interface can be used by the client to provide UI for exiting DockablePane.
    /// </summary>
    public interface IDockablePaneProvider {
        /// <summary>
        /// Gives the client an opportunity to setup UI content and parameters.
        /// since 2014.
        /// </summary>
        /// <param name="data">Here is all parameters you can setup. Please read DockablePaneProviderData for detailed description.
        /// It must not be null.</param>
        void SetupDockablePane(DockablePaneProviderData data);
    }
}
