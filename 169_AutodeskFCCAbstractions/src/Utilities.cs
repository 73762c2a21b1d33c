/*
 * Opens the address of a requested new window in the system default browser instead of inside the
 * web control.
 */
using System;
using System.Diagnostics;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.FCC.Abstractions
{
    internal static class Utilities
    {
        public static void OpenInDefaultBrowser(NewWindowRequestedEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            var uri = args.Uri;

            // Only absolute http or https addresses are launched, so relative paths and other
            // schemes are dropped.
            if (Uri.TryCreate(uri, UriKind.Absolute, out var parsedUri) &&
                (parsedUri.Scheme == Uri.UriSchemeHttp || parsedUri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(new ProcessStartInfo { FileName = parsedUri.AbsoluteUri, UseShellExecute = true });
            }
            // Handled is set whether or not a browser was launched, so rejected addresses are also
            // marked handled.
            args.Handled = true;
        }
    }
}
