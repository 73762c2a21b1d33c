namespace Autodesk.Revit.UI {
    /// <summary>
    /// Defines methods that externally defined applications in Revit can expose.
    /// </summary>
    /// <remarks>This interface must be supported by all Revit applications and provides access to life cycle events such as startup and shutdown.</remarks>
    /// <seealso cref="T:Autodesk.Revit.UI.Result" />
    /// <seealso cref="T:Autodesk.Revit.UI.UIControlledApplication" />
    public interface IExternalApplication {
        /// <summary>
        /// Called once when the application loads; the returned Result reports whether startup
        /// succeeded.
        /// </summary>
        Result OnStartup(UIControlledApplication application);

        /// <summary>
        /// Called when the application is unloaded; release resources here, since the same
        /// controlled application object is passed.
        /// </summary>
        Result OnShutdown(UIControlledApplication application);
    }
}
