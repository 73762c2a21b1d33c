namespace Autodesk.Revit.Addin.Support.View
{
    public interface IWpfWindow
    {
        void Show(IWindowOwnerProvider provider, IWpfDependencyObject source);

        /// <summary>
        /// Blocks until the window closes, then returns its dialog result.
        /// </summary>
        bool? ShowModal(IWindowOwnerProvider provider, IWpfDependencyObject source);
    }
}
