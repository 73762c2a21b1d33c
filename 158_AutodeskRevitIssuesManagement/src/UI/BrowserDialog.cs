/*
 * WPF window that opens help when F1 is released. It implements IBrowserDialog's Close and
 * ShowDialog explicitly by forwarding to the Window base methods.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.Issues.Management.Helpers;

namespace Autodesk.Revit.Issues.Management.UI;

public class BrowserDialog : Window, IBrowserDialog
{
    private readonly IHelpLauncher _helpLauncher;

    public BrowserDialog(IHelpLauncher helpLauncher)
    {
        _helpLauncher = helpLauncher ?? throw new ArgumentNullException(nameof(helpLauncher));
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        if (e == null)
        {
            throw new ArgumentNullException(nameof(e));
        }

        if (e.Key == Key.F1)
        {
            _helpLauncher.Launch();
        }

        // Runs after the F1 check, so the base key handling still happens for every key.
        base.OnKeyUp(e);
    }

    void IBrowserDialog.Close()
    {
        base.Close();
    }

    bool? IBrowserDialog.ShowDialog()
    {
        return base.ShowDialog();
    }
}
