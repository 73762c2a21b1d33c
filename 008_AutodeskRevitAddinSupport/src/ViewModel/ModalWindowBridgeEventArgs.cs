/*
 * Carries data between a modal bridge and its view. Handled confirms that a view showed the
 * window, and ModalResult holds the value it produced.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Addin.Support.ViewModel
{
    [ExcludeFromCodeCoverage(Justification = "Tested with wrapper elsewhere")]
    public class ModalWindowBridgeEventArgs<TResult> : EventArgs
    {
        #region Properties and Indexers

        public bool Handled { get; set; }

        public TResult ModalResult { get; set; }

        #endregion
    }
}
