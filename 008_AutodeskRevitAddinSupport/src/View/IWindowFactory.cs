using System.Windows;

namespace Autodesk.Revit.Addin.Support.View
{
    public interface IWindowFactory
    {
        /// <summary>
        /// Returns a wrapper, so callers can show the window without referencing WPF types.
        /// </summary>
        IWpfWindow CreateWindow<TWindow>(
            object content,
            bool setContent = true,
            bool setDataContext = true)
            where TWindow : Window;
    }
}
