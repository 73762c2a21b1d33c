using System;
using System.Windows;

namespace Autodesk.Revit.Addin.Support.View
{
    public interface IWindowOwnerProvider
    {
        void SetWindowOwner(Window target, DependencyObject source);

        /// <summary>
        /// Falls back to the main window handle when source has no window.
        /// </summary>
        IntPtr GetWindowOwnerHandle(DependencyObject source);
    }
}
