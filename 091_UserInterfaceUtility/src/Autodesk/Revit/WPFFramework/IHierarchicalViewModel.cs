using System.Collections.Generic;

namespace Autodesk.Revit.WPFFramework
{
    /// <summary>
    /// Interface to HierarchicalViewModel class.
    /// </summary>
    public interface IHierarchicalViewModel : IViewModel
    {
        /// <summary>
        /// The property is getter-only, but the list itself is mutable, so consumers can still add
        /// or remove children.
        /// </summary>
        List<IHierarchicalViewModel> Children { get; }
    }
}
