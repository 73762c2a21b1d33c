/*
 * Runs a web-view JavaScript callback only when it exists and can execute, reporting an
 * InvalidOperationException thrown by the call as a debug warning instead of letting it escape.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;

namespace Autodesk.LightboxUI
{
    internal static class JavaScriptHelper
    {
        internal static void InvokeJavaScriptCallback(IJavaScriptCallback callback, params object[] args)
        {
            if (callback != null && callback.CanExecute)
            {
                try
                {
                    callback.ExecuteAsync(args);
                }
                catch (InvalidOperationException iOE)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Error when executing js callback: " + iOE.Message, "Owner of Lightbox", "2024/05/31");
                }
            }
        }
    }
}
