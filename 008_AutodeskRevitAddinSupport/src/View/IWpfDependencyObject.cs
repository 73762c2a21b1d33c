using System.Windows;

namespace Autodesk.Revit.Addin.Support.View
{
    public interface IWpfDependencyObject
    {
        /// <summary>
        /// Exposes the wrapped object to the view layer, where WPF types are used.
        /// </summary>
        DependencyObject RealObject { get; }
    }
}
