using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// Defines the method that externally defined commands in Revit implement.
    /// </summary>
    public interface IExternalCommand {
        /// <summary>
        /// Runs the command.
        /// </summary>
        /// <param name="commandData">Data passed to the command.</param>
        /// <param name="message">A message that can be returned to the caller.</param>
        /// <param name="elements">A set of elements that can be returned to the caller.</param>
        /// <returns>The result of the command.</returns>
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>
    /// Defines the method that decides whether an external command is available.
    /// </summary>
    public interface IExternalCommandAvailability {
        /// <summary>
        /// Tells whether the command can be run.
        /// </summary>
        /// <param name="applicationData">The current UI application.</param>
        /// <param name="selectedCategories">The categories of the current selection.</param>
        /// <returns>True if the command is available.</returns>
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }
}
