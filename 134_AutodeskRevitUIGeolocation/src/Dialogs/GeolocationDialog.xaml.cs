/*
 * Shows a web page in a child window owned by the configured parent handle, or by Revit's main
 * window when no parent is given. The constructor requests the page address asynchronously. When
 * it arrives, an error page is set up, standard and geolocation hosts are attached to the browser
 * control, and the address is loaded last. Dismiss sets DialogResult and closes the window, and
 * Escape dismisses with failure.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Geolocation.Hosts;
using Autodesk.Revit.UI.Geolocation.Properties;
using Autodesk.Revit.WebUI;
using Autodesk.Revit.WebUI.Oui;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.ComponentModel;
using System.Windows.Input;
using UserInterfaceUtility.Framework;

namespace Autodesk.Revit.UI.Geolocation.Dialogs;

public partial class GeolocationDialog : Autodesk.UI.Windows.ChildWindow
{
    private static readonly string GeolocationHelpTopicId = @"HID_FORMA_GEOLOCATE_MODEL";
    /// <summary>
    /// Every dialog opened without a config shares this instance, so its Parent and Title settings
    /// apply in that case.
    /// </summary>
    private static readonly GeolocationUIConfig _defaultConfig = new GeolocationUIConfig();

    private GeolocationUIConfig _config;

    private WebUIBrowserErrorPage? _errorPage;
    internal LocationSettings? LocationSettings { get; set; }

    internal string DismissErrorMessage { get; private set; } = string.Empty;

    internal GeolocationDialog(UIApplication uiApplication, GeolocationUIConfig? config = null)
    {
        _config = config ?? _defaultConfig;
        // A Parent of nint.Zero counts as unset, so the main Revit window handle is used instead.
        SetParent(_config.Parent != nint.Zero ? _config.Parent : uiApplication.MainWindowHandle);
        this.InitializeComponent();
        InitializeBrowserControl(uiApplication);
    }

    internal void Dismiss(bool bOk, string? dismissErrorMessage = default)
    {
        // Only a failed close that has text stores a message, and a success leaves
        // DismissErrorMessage unchanged.
        if (!bOk && !string.IsNullOrEmpty(dismissErrorMessage))
        {
            DismissErrorMessage = dismissErrorMessage!;
        }

        DialogResult = bOk;
        Close();
    }

    internal void ShowHelp()
    {
        OnContextHelp();
    }

    protected override void OnInitialized(EventArgs e)
    {
        base.OnInitialized(e);
        Title = !string.IsNullOrEmpty(_config.Title) ? _config.Title : Properties.Resources.String_Geolocation_Title;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // The error page exists only once an address was obtained, so it is null if the window
        // closes earlier or no address came back.
        _errorPage?.Dispose();
        base.OnClosing(e);
    }

    private async void InitializeBrowserControl(UIApplication uiApplication)
    {
        _browserControl.IsBrowserInitializedChanged += (s, e) =>
        {
            if (e.IsBrowserInitialized)
            {
                Color color = UIThemeManager.GetCurrentFrameBackgroundColor();
                _browserControl.BackgroundColor = System.Drawing.Color.FromArgb(255, (int)color.Red, (int)color.Green, (int)color.Blue);
            }
        };

        // Compute address and send it to the browser control
        var url = await new DraftGeolocationUriBuilder().GetAddressAsync(uiApplication.Application);
        // With no address, the browser gets no page, no error page and no hosts.
        if (url is null)
        {
            return;
        }

        _errorPage = new WebUIBrowserErrorPage(url);
        _browserControl.ErrorPageAddress = _errorPage.GetErrorPageUrl();

        OuiStandardHost.SetupStandardHost(_browserControl);
        GeolocationHost.SetupGeolocationHost(this, _browserControl);
        // The address is assigned last so the error page and both hosts are in place before
        // navigation starts.
        _browserControl.Address = url;
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Dismiss(false);
        }
    }

    protected override bool OnContextHelp()
    {
        var contextualHelp = new ContextualHelp(ContextualHelpType.ContextId, GeolocationHelpTopicId);
        contextualHelp.Launch();
        return true;
    }
}
