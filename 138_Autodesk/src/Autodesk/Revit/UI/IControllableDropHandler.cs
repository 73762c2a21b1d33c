using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This interface develop the ability to gain control over the selection continuation for multi-selection of items in the Properties Manager 'drop' UI.
    /// </summary>
    public interface IControllableDropHandler : IDropHandler
    {
        /// <summary>
        /// A call back that fires when a drag action in the Properties Manager has begun.
        /// </summary>
        /// <param name="document">The document that owns the drag source.</param>
        /// <param name="data">The dragged data, implementers can decide what types of data
        /// they wish to support handling, returning false from this method will prevent the drop action 
        /// from being continued.</param> 
        /// <param name="dropViewId">The view of the UIDocument where the drop is done,this should be used to determine if your drop target is eligable 
        /// at the time of the drop.</param>
        /// <returns>Returning false from this method will prevent the drop action forcibly.</returns>
        bool CanExecute(UIDocument document, object data, Autodesk.Revit.DB.ElementId dropViewId);
    }
}
