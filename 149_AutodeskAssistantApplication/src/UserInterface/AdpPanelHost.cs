/*
 * AdpPanelHost embeds the ADP assistant panel in WPF. BuildWindowCore creates a native static
 * child window, registers the message callback for the session and asks the SDK to create the
 * panel inside that window, keeping the returned panel id. It also creates light and dark solid
 * brushes; m_brush points at the one matching the current theme, and WndProc paints
 * erase-background messages with it. UpdateTheme sends the current theme to the panel and switches
 * the brush. DestroyWindowCore destroys the panel, brushes and window and zeroes the handles.
 */
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Autodesk.ADPDesktopSDK;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Assistant.Application.UserInterface
{
    class AdpPanelHost : System.Windows.Interop.HwndHost
    {

        #region Win32 API
        struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        private IntPtr m_hostWindow;
        private IntPtr m_brush;
        /// <summary>
        /// Empty until PanelCreateAssistant fills it by ref. UpdateTheme and DestroyWindowCore skip
        /// panel calls while it is empty.
        /// </summary>
        private string m_panelId;
        /// <summary>
        /// These brush handles are static, so every host instance shares them.
        /// </summary>
        private static IntPtr /* HBRUSH */ m_lightThemeBackground;
        private static IntPtr /* HBRUSH */ m_darkThemeBackground;

        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;
        private const int WM_ERASEBKGND = 0x0014;

        [DllImport("user32.dll", ExactSpelling = false)]
        private static extern IntPtr CreateWindowEx(
            int exStyle,
            string className,
            string windowName,
            int style,
            int x,
            int y,
            int width,
            int height,
            IntPtr parent,
            IntPtr menu,
            IntPtr instance,
            IntPtr param);

        [DllImport("user32.dll", ExactSpelling = false)]
        private static extern bool DestroyWindow(IntPtr hwnd);

        [DllImport("Gdi32.dll", ExactSpelling = false)]
        private static extern IntPtr /* HBRUSH */ CreateSolidBrush(uint crColor);

        [DllImport("user32.dll", ExactSpelling = false)]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll", ExactSpelling = false)]
        private static extern int FillRect(IntPtr hDC, ref RECT lprc, IntPtr /* HBRUSH */ hbr);

        [DllImport("Gdi32.dll", ExactSpelling = false)]
        private static extern bool DeleteObject(IntPtr /* HGDIOBJ */ hObject);
        #endregion
        public void UpdateTheme()
        {
            // No theme message is sent before the panel exists, but the brush is still switched
            // below.
            if (!string.IsNullOrEmpty(m_panelId))
            {
                JsonValue result;
                ADPDesktopSDKAPI.SendMessageToUI(m_panelId, "theme", new JsonValue(MessageProcessor.getCurrentRevitTheme()), out result);
            }

            // The color the one of the background gradient color at right top
            m_brush = (MessageProcessor.isRevitInDarkMode()) ? m_darkThemeBackground : m_lightThemeBackground;
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            m_lightThemeBackground = CreateSolidBrush(RGB(255, 255, 255));
            // Light is white and dark is RGB(26,34,51). Each is packed into a COLORREF by RGB
            // below.
            m_darkThemeBackground = CreateSolidBrush(RGB(26, 34, 51));

            m_brush = (MessageProcessor.isRevitInDarkMode()) ? m_darkThemeBackground : m_lightThemeBackground;
            // The child window starts at zero size. HwndHost positions and sizes it during WPF
            // layout.
            m_hostWindow = CreateWindowEx(
                0, "static", "",
                WS_CHILD | WS_VISIBLE,
                0, 0,
                0, 0,
                hwndParent.Handle,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero);

            // The callback is registered under the ADP session id before the panel is created.
            ADPDesktopSDKAPI.CallbackRegister(ADPInformation.SessionId(), new AdpPanelCallback());

            // Create a panel
            JsonValue properties = new JsonValue();
            properties["notitle"] = "true";
            properties["embedded"] = true;
            // "stg" is chosen when web services use the staging server, "prd" otherwise.
            properties["env"] = AdWebServicesBase.GetInstance().IsUsingStagingServer() ? "stg" : "prd";
            properties["insightsEnabled"] = "true";
            // Set the initial color theme of the panel
            properties["color"] = MessageProcessor.getCurrentRevitThemeColorString();

            // Creates the assistant panel inside the static window and writes the new panel id
            // into m_panelId.
            ADPDesktopSDKAPI.PanelCreateAssistant(ref m_panelId, properties, m_hostWindow);
            return new HandleRef(this, m_hostWindow);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            // The panel is destroyed and its id cleared before the window goes away, so a later
            // UpdateTheme sends nothing.
            if (!string.IsNullOrEmpty(m_panelId))
            {
                ADPDesktopSDKAPI.PanelDestroy(m_panelId);
                m_panelId = null;
            }
            DeleteObject(m_lightThemeBackground);
            DeleteObject(m_darkThemeBackground);
            DestroyWindow(hwnd.Handle);
            m_lightThemeBackground = IntPtr.Zero;
            m_darkThemeBackground = IntPtr.Zero;
            m_brush = IntPtr.Zero;
        }

        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only erase-background messages for the host window are intercepted. Returning 1
            // tells Windows the background has been erased.
            if (msg == WM_ERASEBKGND && hwnd == m_hostWindow)
            {
                RECT rect;
                GetClientRect(m_hostWindow, out rect);
                FillRect(wParam, ref rect, m_brush);
                handled = true;
                return 1;
            }

            return base.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }

        /// <summary>
        /// Packs the channels into a COLORREF with red in the low byte. Example: RGB(26,34,51) =
        /// 0x1A | 0x2200 | 0x330000 = 0x33221A.
        /// </summary>
        private static uint RGB(byte r, byte g, byte b)
        {
            return r | (uint)(g << 8) | (uint)(b << 16);
        }
    }
}
