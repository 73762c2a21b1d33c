using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using UserInterfaceUtility.Framework.Locale;

namespace Autodesk.LCASUIClient.Interop
{
    /// <summary>
    /// The host object the load-analysis page reaches as "HostApp": the host's theme and language.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class HostApp
    {
        private readonly Document _document;
        private readonly WebBrowserControl _browser;
        private readonly Window _window;
        private readonly UiStateService _uiStateService;

        public HostApp(Document document, WebBrowserControl browser, Window window, UiStateService uiStateService)
        {
            _document = document;
            _browser = browser;
            _window = window;
            _uiStateService = uiStateService;
        }

        /// <summary>"dark" or "light", the host's current theme.</summary>
        public string getTheme() => UIThemeManager.CurrentTheme == UITheme.Dark ? "dark" : "light";

        /// <summary>The host's language code, e.g. "en-US".</summary>
        public string getLanguage() => _document.Application.Language.LanguageCodeString();
    }
}
