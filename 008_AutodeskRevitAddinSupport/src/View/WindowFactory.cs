/*
 * Creates WPF windows through IContentControlFactory and wraps them as IWpfWindow, so callers can
 * show a window without touching WPF types. WindowOwnerProvider decides each window's owner. It
 * prefers the WPF window that contains a given source element, and otherwise uses the native Revit
 * main window handle through WindowInteropHelper, so new windows stay attached to the window that
 * opened them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Interop;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Model;

namespace Autodesk.Revit.Addin.Support.View
{
    [ExcludeFromCodeCoverage(Justification = "Concrete wrapper that cannot be tested - other code is tested")]
    public class WindowFactory : IWindowFactory
    {
        private readonly IContentControlFactory _contentControlFactory;

        public WindowFactory(IContentControlFactory contentControlFactory)
        {
            Check.IsNotNull(contentControlFactory, nameof(contentControlFactory));

            _contentControlFactory = contentControlFactory;
        }

        public IWpfWindow CreateWindow<TWindow>(object content, bool setContent = true, bool setDataContext = true)
            where TWindow : Window
        {
            // A Window is a ContentControl, so the content factory builds it. The setContent and
            // setDataContext flags are passed through unchanged.
            var window = _contentControlFactory.CreateControl<TWindow>(content, setContent, setDataContext);

            return new WpfWindowWrapper<TWindow>(window);
        }
    }

    [ExcludeFromCodeCoverage(Justification = "Concrete wrapper that cannot be tested - other code is tested")]
    internal class WindowOwnerProvider : IWindowOwnerProvider
    {
        private readonly IRevitMainWindowAccessor _mainWindowAccessor;

        public WindowOwnerProvider(IRevitMainWindowAccessor mainWindowAccessor)
        {
            Check.IsNotNull(mainWindowAccessor, nameof(mainWindowAccessor));

            _mainWindowAccessor = mainWindowAccessor;
        }

        /// <summary>
        /// A source inside a WPF window makes that window the owner. Otherwise, including a null
        /// source, the owner is the Revit main window's native handle.
        /// </summary>
        public void SetWindowOwner(Window target, DependencyObject source)
        {
            var currentWindow = GetCurrentWindow(source);
            if (currentWindow != null)
            {
                target.Owner = currentWindow;

                // Returning here keeps the native owner from overriding the WPF owner just set.
                return;
            }

            // WindowInteropHelper sets an owner by native handle, which is needed because the
            // Revit main window is not a WPF Window object.
            var mainWindow = new WindowInteropHelper(target);
            mainWindow.Owner = _mainWindowAccessor.MainWindowHandle;
        }

        /// <summary>
        /// Uses the same preference as SetWindowOwner. A found window that has no native handle yet
        /// gives IntPtr.Zero.
        /// </summary>
        public IntPtr GetWindowOwnerHandle(DependencyObject source)
        {
            var currentWindow = GetCurrentWindow(source);
            return currentWindow != null
                ? new WindowInteropHelper(currentWindow).Handle
                : _mainWindowAccessor.MainWindowHandle;
        }

        /// <summary>
        /// A null source yields null, so both callers fall back to the main window handle.
        /// </summary>
        private static Window GetCurrentWindow(DependencyObject source)
        {
            return source != null ? Window.GetWindow(source) : null;
        }
    }
}
