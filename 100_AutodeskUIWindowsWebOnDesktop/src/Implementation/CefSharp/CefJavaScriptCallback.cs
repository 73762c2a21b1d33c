/*
 * Wraps a CefSharp JavaScript callback behind the control's IJavaScriptCallback, so callers can
 * check, invoke and dispose it without referencing CefSharp.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class CefJavaScriptCallback : IJavaScriptCallback
    {
        readonly global::CefSharp.IJavascriptCallback callback;
        internal CefJavaScriptCallback(global::CefSharp.IJavascriptCallback callback)
        {
            // A null callback is rejected here, so the other members can use the field directly.
            this.callback = callback ?? throw new ArgumentNullException();
        }

        public bool CanExecute => callback.CanExecute;

        public void Dispose()
        {
            callback?.Dispose();
        }

        /// <summary>
        /// Awaits the call internally, but the response stays here and async void gives callers
        /// nothing to await.
        /// </summary>
        public async void ExecuteAsync(params object[] args)
        {
            var response = await callback.ExecuteAsync(args);
        }
    }
}
