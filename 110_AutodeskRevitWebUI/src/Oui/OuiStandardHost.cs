/*
 * Exposes a COM-visible host object to the scripts of a web browser control and forwards Revit and
 * sign-in changes to the page as named events. SetupStandardHost checks the config, builds the
 * host, optionally subscribes to Revit and sign-in notifications, and registers the host under the
 * name "OuiStandardHost". When the browser initializes, Startup stores the control and injects the
 * embedded scripts; when it de-initializes, Shutdown clears it. FireEvent sends to the page only
 * while a control is stored, so events that arrive before startup or after shutdown are dropped.
 * Scripts read Density, Locale, Region and Theme as strings.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WebUI.MUI;
using Autodesk.Revit.WebUI.Oui.Scripts;
using Autodesk.Revit.SSONET;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Runtime.InteropServices;
using static UserInterfaceUtility.Framework.ApiUtils;
using UserInterfaceUtility.Framework.Locale;

namespace Autodesk.Revit.WebUI.Oui;

/// <summary>
/// Interface for OUI Standard host
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public sealed class OuiStandardHost : IAdWebServicesObserver
{
    /// <summary>
    /// Event names sent to the page; these four always come first in SupportedEvents.
    /// </summary>
    public const string LocaleChange = "localechange";
    public const string LoggedIn = "loggedin";
    public const string RegionChange = "regionchange";
    public const string ThemeChange = "themechange";

    /// <summary>
    /// A new Guid per instance, returned from GetId to identify this observer.
    /// </summary>
    private readonly Guid _hostId = Guid.NewGuid();
    /// <summary>
    /// Null until Startup and again after Shutdown; FireEvent checks it before sending.
    /// </summary>
    private WebBrowserControl _browserControl;
    private Density _density;

    private OuiStandardHost(OuiStandardHostConfig config)
    {
        _density = config.Density;

        // The standard names are copied first and the extra names after them, with duplicates
        // kept. For example, AdditionalEvents ["a"] gives five entries with "a" at index 4.
        var eventNames = new string[] { LoggedIn, ThemeChange, LocaleChange, RegionChange };

        // merge additional events with the standard ones
        var additionalEvents = config.AdditionalEvents;

        int destinationIndex = 0;
        // A null AdditionalEvents throws here when Length is read.
        var events = new string[eventNames.Length + additionalEvents.Length];
        ReadOnlySpan<string> eventNamesSpan = new(eventNames);
        eventNamesSpan.CopyTo(new Span<string>(events).Slice(destinationIndex, eventNamesSpan.Length));
        destinationIndex += eventNamesSpan.Length;
        ReadOnlySpan<string> additionalEventsSpan = new(additionalEvents);
        additionalEventsSpan.CopyTo(new Span<string>(events).Slice(destinationIndex, additionalEventsSpan.Length));
        destinationIndex += additionalEventsSpan.Length;

        SupportedEvents = events;
    }

    #region IAdWebServicesObserver Implementation

    Guid IAdWebServicesObserver.GetId() => _hostId;

    /// <summary>
    /// Every sign-in notification maps to the single loggedin event, with true or false as its
    /// data.
    /// </summary>
    void IAdWebServicesObserver.LoggedIn() => FireEvent(LoggedIn, true);
    void IAdWebServicesObserver.LoggedOut() => FireEvent(LoggedIn, false);
    void IAdWebServicesObserver.TokenRefreshed() => FireEvent(LoggedIn, true);
    /// <summary>
    /// A server change sends the current sign-in state rather than a fixed value.
    /// </summary>
    void IAdWebServicesObserver.ServerChanged() => FireEvent(LoggedIn, IsUserLoggedIn());

    #endregion

    #region Eventing Callbacks

    void OnDocumentClosed(object sender, DocumentClosedEventArgs e)
    {
        FireEvent(RegionChange, Region);
    }

    void OnDocumentSavedAs(object sender, DocumentSavedAsEventArgs e)
    {
        // Only a successful save-as to a central file sends a region change.
        if (!e.IsSavingAsCentralFile || e.Status != RevitAPIEventStatus.Succeeded)
            return;

        FireEvent(RegionChange, Region);
    }

    void OnThemeChanged(object sender, ThemeChangedEventArgs e)
    {
        FireEvent(ThemeChange, Theme);
    }

    void OnViewActivated(object sender, ViewActivatedEventArgs e)
    {
        // The region is sent again on every view activation, even if it has not changed.
        FireEvent(RegionChange, Region);
    }

    #endregion

    #region Public Interface For Scripts

    /// <summary>
    /// Returns the current density setting
    /// </summary>
    public string Density => _density.OuiDensityString();

    /// <summary>
    /// Returns the current locale setting
    /// e.g. "en-US"
    /// </summary>
    public string Locale => LocaleHelper.LanguageCodeString(UIApplication.Instance.Application.Language);

    /// <summary>
    /// Returns the current user's active region
    /// e.g. "us_east_1"
    /// </summary>
    public string Region => OuiRegionUtilities.GetActiveOuiRegion();

    /// <summary>
    /// Returns the current theme setting
    /// e.g. "dark", "light"
    /// </summary>
    public string Theme => UIThemeManager.CurrentTheme.OuiUIThemeString();
    private string[] SupportedEvents { get; }

    /// <summary>
    /// A null config becomes a default one, so Density is High and there are no extra events. With
    /// modeless false, no Revit or sign-in subscriptions are made.
    /// </summary>
    public static OuiStandardHost SetupStandardHost(WebBrowserControl browserControl, OuiStandardHostConfig config = null, bool modeless = true)
    {
        if(browserControl is null)
            throw new ArgumentNullException(nameof(browserControl));
        // Casts such as (Density)7 are rejected, and the message lists High|Medium|Low.
        if (config is not null && !Enum.IsDefined(typeof(Density), config.Density))
            throw new ArgumentException("density must be one of: " + string.Join('|', Enum.GetNames(typeof(Density))));

        var standardHost = new OuiStandardHost(config ?? new());
        // RegisterEventListeners is async void and is not awaited, so subscription may finish
        // after this method returns.
        if (modeless)
            standardHost.RegisterEventListeners();
        browserControl.RegisterHostObjects += (_, e) => e.RegisterHostObject("OuiStandardHost", standardHost);
        // This handler runs on each change of initialization, so Startup and Shutdown may
        // alternate many times.
        browserControl.IsBrowserInitializedChanged += (_, e) =>
        {
            if (e.IsBrowserInitialized)
                standardHost.Startup(browserControl, modeless);
            else
                standardHost.Shutdown(modeless);
        };
        
        return standardHost;
    }

    public void FireEvent<T>(string eventName, T data, bool useJSONParse = false)
    {
        if (_browserControl is null)
            return;

        OuiHostEventsManager.Instance.FireEvent(_browserControl, eventName, data, useJSONParse);
    }

    /// <summary>
    /// Returns null when nobody is signed in or the login has expired.
    /// </summary>
    public string getAutodeskUserToken(object e) => IsUserLoggedIn() ? AdWebServicesBase.GetInstance().GetOAuth2AccessToken() : null;

    /// <summary>
    /// Requires an exact, case-sensitive match against SupportedEvents.
    /// </summary>
    public bool isSupportedEvent(string eventName) => Array.Exists(SupportedEvents, name => name == eventName);

    #endregion

    #region JSBridge Setup

    private bool IsUserLoggedIn()
    {
        var adWs = AdWebServicesBase.GetInstance();
        // A missing service instance counts as logged out.
        return adWs is not null && adWs.IsLoggedIn() && !adWs.IsLoginExpired();
    }

    private async void Shutdown(bool modeless)
    {
        // Only the browser reference is cleared, which makes later FireEvent calls no-ops.
        _browserControl = null;
    }

    private async void Startup(WebBrowserControl browserControl, bool modeless)
    {
        _browserControl = browserControl;
        if (_browserControl is null) return;

        // load in the scripts
        var script = OuiScriptUtilities.GetScriptContents("OuiHostUtilities.js") ?? string.Empty;
        var bridgeScript = OuiScriptUtilities.GetScriptContents("OuiStandardHost.js");
        // The utilities script comes first and the bridge script is appended after a newline. A
        // missing resource adds nothing.
        script += string.IsNullOrEmpty(bridgeScript) ? string.Empty : '\n' + bridgeScript;

        if (!string.IsNullOrEmpty(script))
        {
            // The script is registered to run when a document is created, not executed once now.
            // If both resources are missing, nothing is registered.
            var addScriptTask = _browserControl.AddScriptToExecuteOnDocumentCreated(script);
            if (addScriptTask is not null)
                await addScriptTask;
        }
    }

    private async void RegisterEventListeners()
    {
        await EnsureApiContext(uiApp =>
        {
            // When uiApp is null, only the sign-in observer is added.
            if (uiApp is not null)
            {
                //add events for application
                uiApp.ViewActivated += OnViewActivated;
                uiApp.Application.DocumentClosed += OnDocumentClosed;
                uiApp.Application.DocumentSavedAs += OnDocumentSavedAs;
                uiApp.ThemeChanged += OnThemeChanged;
            }

            //add event for this
            AdWebServicesBase.GetInstance().AddObserver(this);
        });
    }

    #endregion
}
