/*
 * Abstract base for COM-visible page hosts. A derived class calls Setup with a name, and Setup
 * subscribes to two browser events. When host objects are registered, this instance is exposed
 * under that name. When the browser becomes initialized, Startup runs OnStart and injects the
 * derived class's script into each new document; when it is no longer initialized, Shutdown drops
 * the application and browser references. After Shutdown both fields are null, so a later Startup
 * returns at once.
 */
using Autodesk.Revit.FCC;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.FCC.FormaConnected;


namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public abstract class FormaHostBase
    {
        protected UIApplication _uiApp;
        protected WebBrowserControl _browserControl;

        protected abstract string GetHostScript();

        protected FormaHostBase(UIApplication application, Autodesk.UI.Windows.WebOnDesktop.Controls.WebBrowserControl browserControl)

        {
            _uiApp          = application;
            _browserControl = browserControl;
        }

        /// <summary>
        /// Setup must run before the browser initializes, because the handlers only react to events
        /// raised after they are added; these null checks stand in for checks in derived
        /// constructors.
        /// </summary>
        protected void Setup(string hostName)
        {

            if (_uiApp == null)
            {
                throw new ArgumentNullException("application");
            }

            if (_browserControl == null)
            {
                throw new ArgumentNullException("browserControl");
            }

            _browserControl.RegisterHostObjects +=
            (object s, RegisterHostObjectsEventArgs e) => e.RegisterHostObject(hostName, this);

            _browserControl.IsBrowserInitializedChanged +=
            (object _, IsBrowerInitializedChangedEventArgs e) =>
            {
                if (e.IsBrowserInitialized)
                {
                    Startup();
                }
                else
                {
                    Shutdown();

                }
            };

        }

        protected virtual void OnStart() {
            // do nothing by default
        }

        private async void Startup()
        {
            // During CEF initialization the RegisterHostObjects callback won't have registered any host objects
            if (_browserControl == null)
            {
                return;
            }
            // When the scenario client is disabled for this application, neither OnStart nor
            // script injection takes place.
            if (Utilities.IsFormaConnectedClientDisabled(_uiApp?.Application))
            {
                return;
            }
            OnStart();
            var script = GetHostScript();
            if (string.IsNullOrEmpty(script))
                return;
            // The returned task may be null; it is awaited only when one is returned.
            var t = _browserControl.AddScriptToExecuteOnDocumentCreated(script);
            if (t != null )
                await t;
        }

        /// <summary>
        /// Virtual so derived hosts can release more state; an override replaces this field
        /// clearing unless it calls the base method.
        /// </summary>
        protected virtual async void Shutdown()
        {
            _uiApp          = null;
            _browserControl = null;
        }
    }
}
