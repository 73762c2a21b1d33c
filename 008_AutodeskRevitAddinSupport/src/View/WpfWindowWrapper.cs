/*
 * Wraps a created window and shows it either modelessly or modally. Each time, it first asks an
 * IWindowOwnerProvider to assign the owner from an optional source element. If a modal dialog
 * throws, the window is closed before the exception propagates.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Extensions;

namespace Autodesk.Revit.Addin.Support.View
{
    [ExcludeFromCodeCoverage(Justification = "Concrete wrapper that cannot be tested - other code is tested")]
    public class WpfWindowWrapper<TWindow> : IWpfWindow
        where TWindow : Window
    {
        private readonly TWindow _window;

        public WpfWindowWrapper(TWindow window)
        {
            Check.IsNotNull(window, nameof(window));

            _window = window;
        }

        #region Methods

        public void Show(IWindowOwnerProvider provider, IWpfDependencyObject source)
        {
            // A null source is passed as null, so the provider falls back to the Revit main
            // window.
            provider.SetWindowOwner(_window, source?.RealObject);

            _window.Show();
        }

        public bool? ShowModal(IWindowOwnerProvider provider, IWpfDependencyObject source)
        {
            provider.SetWindowOwner(_window, source?.RealObject);

            try
            {
                // ShowDialog blocks until the window closes and returns its DialogResult.
                return _window.ShowDialog();
            }
            catch (Exception) when (CloseDialogOnException(_window))
            {
                throw;
            }
        }

        private bool CloseDialogOnException(Window window)
        {
            window.Close();

            return false;
        }

        #endregion
    }
}
