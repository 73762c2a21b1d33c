/*
 * Wraps a non-null object behind IJavaScriptCallback; it counts as callable only when it
 * implements COM IDispatch, and calls are forwarded to the helper's Invoke extension.
 */
using System;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Implementation.WV2
{
    class WebView2JavaScriptCallback : IJavaScriptCallback, IDisposable
    {
        private readonly object callback;

        internal WebView2JavaScriptCallback(object callback)
        {
            this.callback = callback ?? throw new ArgumentNullException();
        }

        public bool CanExecute { get { return WebView2JavaScriptCallbackHelper.ImplementsIDispatch(callback); } }

        public void Dispose()
        {
            if (callback is IDisposable)
                (callback as IDisposable).Dispose();
        }

        public void ExecuteAsync(params object[] args)
        {
            // Calls the helper synchronously, and the helper does nothing for objects that lack
            // IDispatch.
            callback.Invoke(args);
        }
    }
}
