/*
 * Acts as the bridge between the embedded web page and the host: the page calls its lower-case
 * public methods through the "HostApp" host object, and the host pushes theme and selection
 * updates back through JavaScript callbacks that the page registers. It holds the language,
 * current theme and last selected changed object so it can answer queries and replay state to
 * callbacks registered late. Work that needs the model is delegated to the `Controller`, which is
 * attached after construction. Host events arrive through `HandleEvent`; theme changes are applied
 * locally and all other events are forwarded to the page's event callback.
 */
using Autodesk.LightboxDB.Analytics;
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Autodesk.LightboxUI.ChangesDetails
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ChangesDetailsBrowserInterop : IEventObserver
    {
        public Guid Id { get; } = Guid.NewGuid();

        private string _language;
        private UITheme _themeData;

        private WebBrowserControl _webControl;
        private JSChangedObject _currentChangedObject;

        private Autodesk.UI.Windows.WebOnDesktop.Controls.IJavaScriptCallback _rvtThemeDataUpdatedCallback;

        public ChangesDetailsController Controller { get; internal set; }

        /// <summary>
        /// Copies the current culture into the process-wide thread defaults so threads started
        /// later format text the same way. An empty or null language falls back to "en".
        /// </summary>
        public ChangesDetailsBrowserInterop(WebBrowserControl webControl, string language, UITheme currentThemeData)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;

            _language = !string.IsNullOrEmpty(language) ? language : "en";
            _themeData = currentThemeData;
            _webControl = webControl;
        }

        /// <summary>
        /// A two-element event of "ThemeChanged" with a `UITheme` value is applied through
        /// `UpdateTheme` and is not forwarded. Any other event, including null or wrongly sized
        /// parameters, is passed unchanged to the page's event callback if one has been registered.
        /// </summary>
        public void HandleEvent(params object[] parameters)
        {
            bool handledEvent = true;

            if ((null != parameters) && (2 == parameters.Length))
            {
                string str = parameters[0] as string;
                if (string.Equals(str, "ThemeChanged"))
                {
                    UITheme? newTheme = parameters[1] as UITheme?;
                    if (newTheme.HasValue)
                    {
                        UpdateTheme(newTheme.Value);
                        handledEvent = false;
                    }
                }
            }

            if (handledEvent && null != _rvtEventCallback)
            {
                JavaScriptHelper.InvokeJavaScriptCallback(_rvtEventCallback, parameters);
            }
        }

        public string getLanguage()
        {
            return _language;
        }

        public int getCurrentTheme()
        {
            // The page receives the theme as the enum's integer value, not its name.
            return (int) _themeData;
        }

        /// <summary>
        /// Returns null only when no controller is attached. Otherwise the controller always
        /// returns an object, empty when no change data is available, which is sent to the page as
        /// JSON.
        /// </summary>
        public string getElementChanges(string externald)
        {
            string result = null;

            JSElementChanges changesInfo = Controller?.GetDetailedChangesInfo(externald);
            if (changesInfo != null)
            {
                result = JsonConvert.SerializeObject(changesInfo);
            }

            return result;
        }

        /// <summary>
        /// Reloads the online page only when a network is reported as available. Failures are
        /// logged as debug warnings and are not returned to the page.
        /// </summary>
        public void handleNoInternetRetry()
        {
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable() && Controller != null)
                {
                    Controller.LoadOnlinePage();
                }
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message);
            }
        }

        /// <summary>
        /// Expects JSON matching `JSShowVersion`. A missing or empty ElementId, or no controller,
        /// makes the call do nothing. Parse errors are logged, not thrown.
        /// </summary>
        public void setShowVersion(string showVersionContext)
        {
            try
            {
                var jsVersionContext = JsonConvert.DeserializeObject<JSShowVersion>(showVersionContext);
                if ((jsVersionContext != null) && !string.IsNullOrEmpty(jsVersionContext.ElementId))
                {
                    if (Controller != null)
                    {
                        Controller.ShowElementInVersion(jsVersionContext.ElementId, jsVersionContext.ShowInPreviousVersion, jsVersionContext.RequestDataInstrumentation);
                    }
                }
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message);
            }
        }

        /// <summary>
        /// Builds the attribute map from the page's waypoint JSON. Attributes with empty names are
        /// skipped, and a repeated name keeps its last value. No event is sent when the waypoint is
        /// empty or no named attribute remains.
        /// </summary>
        public void instrumentData(string data)
        {
            try
            {
                var attr = JsonConvert.DeserializeObject<JSADPWaypoint>(data);
                if (attr != null && !string.IsNullOrEmpty(attr.Waypoint))
                {
                    Dictionary<string, string> attrSet = new Dictionary<string, string>();
                    if (attr.Attributes != null)
                    {
                        foreach (var attrProp in attr.Attributes)
                        {
                            if (!string.IsNullOrEmpty(attrProp.Name))
                            {
                                attrSet[attrProp.Name] = attrProp.Value;
                            }
                        }
                    }
                    if (attrSet.Any())
                    {
                        Controller.Instrument(attr.Waypoint, attrSet);
                    }
                }
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the previous callback before replacing it, so re-registering from a reloaded
        /// page does not leave the old callback alive.
        /// </summary>
        public void setThemeDataUpdatedCallback(object javascriptCallback)
        {
            _rvtThemeDataUpdatedCallback?.Dispose();

            _rvtThemeDataUpdatedCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }

        private Autodesk.UI.Windows.WebOnDesktop.Controls.IJavaScriptCallback _rvtElementForChangesCallback;

        /// <summary>
        /// If a selection arrived before the page registered this callback, it is replayed at once
        /// so the page shows the current element.
        /// </summary>
        public void setElementForChangesCallback(object javascriptCallback)
        {
            _rvtElementForChangesCallback?.Dispose();

            _rvtElementForChangesCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);

            if (null != _currentChangedObject)
            {
                UpdateCurrentElementChangeInformation(_currentChangedObject);
            }
        }

        private Autodesk.UI.Windows.WebOnDesktop.Controls.IJavaScriptCallback _rvtEventCallback;

        public void setEventCallback(object javascriptCallback)
        {
            _rvtEventCallback?.Dispose();

            _rvtEventCallback = _webControl.CreateJavaScriptCallback(javascriptCallback);
        }


        /// <summary>
        /// Pushes the theme to the page only when it differs from the stored value. Repeated
        /// notifications of the same theme are therefore dropped.
        /// </summary>
        public void UpdateTheme(UITheme currentThemeData)
        {
            if (currentThemeData != _themeData)
            {
                _themeData = currentThemeData;

                if (null != _rvtThemeDataUpdatedCallback)
                {
                    JavaScriptHelper.InvokeJavaScriptCallback(_rvtThemeDataUpdatedCallback, _themeData);
                }
            }
        }

        /// <summary>
        /// The object is stored even when no callback exists yet, so `setElementForChangesCallback`
        /// can deliver it later.
        /// </summary>
        public void UpdateCurrentElementChangeInformation(JSChangedObject selectedObject)
        {
            _currentChangedObject = selectedObject;

            if (_rvtElementForChangesCallback == null)
                return;

            JavaScriptHelper.InvokeJavaScriptCallback(_rvtElementForChangesCallback, JsonConvert.SerializeObject(_currentChangedObject));
        }

    }
}
