using System.Collections.Generic;

namespace Autodesk.Revit.WPFFramework
{
    /// <summary>
    /// Base class for ViewModels who display themselves in a TreeView
    /// </summary>
    public class HierarchicalViewModel : ViewModel, IHierarchicalViewModel
    {
        public HierarchicalViewModel()
            : base()
        {
            // Children starts as an empty list rather than null, so bindings and callers can
            // enumerate it before any children are loaded.
            Children = new List<IHierarchicalViewModel>();
        }

        /// <summary>
        /// The child items of this node in a tree.  Can be inherited from to provide dynamic loading, but
        /// ensure classes that inherit from this update the list when the children are loaded
        /// </summary>
        public List<IHierarchicalViewModel> Children { get; protected set; }
    }
}
