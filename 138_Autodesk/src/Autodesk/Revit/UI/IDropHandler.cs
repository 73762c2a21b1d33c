using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This interface provides the ability to 'drop' data in the Properties Manager UI.
    /// </summary>
    public interface IDropHandler
    {
        /// <summary>
        /// A callback that fires when a drag action in the Properties Manager has completed.
        /// </summary>
        /// <param name="document">The document that owns the drag source.</param>
        /// <param name="data">The dragged data, implementers can decide what types of data
        /// they wish to support handling.</param> 
        void Execute(UIDocument document, object data);
    }
}
