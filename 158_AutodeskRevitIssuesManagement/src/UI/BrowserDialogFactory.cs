/*
 * Turns dialog settings into an unshown BrowserDialog. The window's content is a web browser
 * control built from the settings' host objects and URI, and its width and height come from the
 * settings' Size.
 */
using System;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Helpers;

namespace Autodesk.Revit.Issues.Management.UI;

public class BrowserDialogFactory : IBrowserDialogFactory
{
    private readonly IDialogWebBrowserControlFactory _dialogWebBrowserFactory;
    private readonly IHelpLauncher _helpLauncher;

    public BrowserDialogFactory(IDialogWebBrowserControlFactory dialogWebBrowserFactory, IHelpLauncher helpLauncher)
    {
        _dialogWebBrowserFactory = dialogWebBrowserFactory;
        _helpLauncher = helpLauncher;
    }

    public IBrowserDialog Create(IBrowserDialogSettings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException(nameof(settings));
        }

        // Each call makes a new window; showing it and tracking whether it is open are left to the
        // caller.
        var dialog = new BrowserDialog(_helpLauncher);
        dialog.Content = _dialogWebBrowserFactory.Create(settings.DialogHostObjects, settings.Uri);
        dialog.Width = settings.Size.Width;
        dialog.Height = settings.Size.Height;
        return dialog;
    }
}
