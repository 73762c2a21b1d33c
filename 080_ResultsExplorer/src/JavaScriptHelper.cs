/*
 * Runs a JavaScript callback from the embedded browser with the given arguments, but only when a
 * callback exists and reports that it can execute.
 */
using System;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace ResultsExplorer
{
    static class JavaScriptHelper
    {
        /// <summary>
        /// This method invokes the JavaScript callback function. 
        /// </summary>
        /// 
        internal static void InvokeJavaScriptCallback(IJavaScriptCallback callback, params object[] args)
        {
            if (callback != null && callback.CanExecute)
            {
                try
                {
                    // An InvalidOperationException from the call is swallowed, so the caller sees
                    // no failure.
                    callback.ExecuteAsync(args);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
