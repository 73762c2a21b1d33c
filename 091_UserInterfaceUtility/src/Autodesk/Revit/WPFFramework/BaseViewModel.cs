using System.Collections.Generic;

namespace Autodesk.Revit.WPFFramework
{
    public interface IViewModel
    {
        // Flag an ViewModel is dirty when any of its properties is changed.
        bool IsDirty { get; }
    }
    public interface IHierarchicalViewModel
    {
        /// <summary>
        /// Child view models form a tree; each child has the same shape as its parent.
        /// </summary>
        List<IHierarchicalViewModel> Children { get; }
    }
}
