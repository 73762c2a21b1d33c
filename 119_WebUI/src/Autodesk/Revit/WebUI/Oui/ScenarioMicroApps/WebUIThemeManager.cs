using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Newtonsoft.Json;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    /// <summary>
    /// Centralized theme change management class for WebUI error hosts.
    /// </summary>
    public static class WebUIThemeManager
    {
        /// <summary>
        /// Hosts are held weakly so a discarded error page is not kept alive by this static list.
        /// </summary>
        private static readonly List<WeakReference<WebUIErrorHost>> _errorHosts = new List<WeakReference<WebUIErrorHost>>();
        
        private static WeakReference<UIApplication>? _uiAppRef;
        private static readonly object _lock = new object();
        private static bool _isInitialized = false;

        /// <summary>
        /// Registration is idempotent per host and the first call also subscribes to the
        /// application's theme event.
        /// </summary>
        internal static void RegisterErrorHost(WebUIErrorHost errorHost, UIApplication uiApp)
        {
            if (errorHost == null || uiApp == null) 
                return;

            lock (_lock)
            {
                // Initialize if not already done
                if (!_isInitialized)
                {
                    // If subscribing throws, the flag stays false and the next registration tries
                    // again.
                    InitializeInternal(uiApp);
                }

                // Clean up dead references first
                _errorHosts.RemoveAll(wr => !wr.TryGetTarget(out _));
                
                // Check if already registered
                bool alreadyExists = false;
                foreach (var existingWeakRef in _errorHosts)
                {
                    if (existingWeakRef.TryGetTarget(out var existingErrorHost) && existingErrorHost == errorHost)
                    {
                        alreadyExists = true;
                        break;
                    }
                }

                if (!alreadyExists)
                {
                    _errorHosts.Add(new WeakReference<WebUIErrorHost>(errorHost));
                }
            }
        }

        private static void InitializeInternal(UIApplication uiApp)
        {
            try
            {
                _uiAppRef = new WeakReference<UIApplication>(uiApp);
                
                // Register for theme change events
                uiApp.ThemeChanged += OnThemeChanged;
                
                _isInitialized = true;
            }
            catch (Exception)
            {
                _isInitialized = false;
            }
        }

        internal static void UnregisterErrorHost(WebUIErrorHost errorHost)
        {
            if (errorHost == null) 
                return;

            lock (_lock)
            {
                // Removes both this host and any collected entries in one pass.
                _errorHosts.RemoveAll(wr => !wr.TryGetTarget(out var target) || target == errorHost);
                
                // WebUIThemeManager remains active and doesn't unregister the event here
                // because other WebUI applications may still exist.
            }
        }

        private static void OnThemeChanged(object? sender, ThemeChangedEventArgs args)
        {
            // Only changes of the UI theme, or of the system mode it may follow, are forwarded;
            // other theme change kinds are ignored.
            if (args.ThemeChangedType is not (ThemeType.UITheme or ThemeType.System))
                return;
            
            try
            {
                var currentTheme = UIThemeManager.CurrentTheme; 
                var theme = (int)currentTheme;
                
                // Call NotifyThemeChanged on registered ErrorHosts
                lock (_lock)
                {
                    // Dead entries are collected first and removed after the loop, since the list
                    // cannot change while it is enumerated.
                    var deadReferences = new List<WeakReference<WebUIErrorHost>>();

                    foreach (var weakRef in _errorHosts)
                    {
                        if (weakRef.TryGetTarget(out var errorHost))
                        {
                            try
                            {
                                // A host that throws stays registered and gets the next change.
                                errorHost.NotifyThemeChanged(theme);
                            }
                            catch (Exception)
                            {
                                // Don't assume Error UI death immediately, just skip this time
                                continue;
                            }
                        }
                        else
                        {
                            deadReferences.Add(weakRef);
                        }
                    }
                    
                    // Clean up actually dead references
                    foreach (var deadRef in deadReferences)
                    {
                        _errorHosts.Remove(deadRef);
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException)
            {
                // Revit API not available - skip theme change notification
            }
        }
    }
}
