// Stand-in for the desktop analytics SDK: ADPDesktopSDKAPI, its web panels, their message callbacks and the user's consent; no consent is stored here.
using System;
using System.Collections.Generic;

namespace Autodesk.ADPDesktopSDK
{
    public static class ADPDesktopSDKAPI
    {
        private const int ResultSuccess = 0;
        private const int ResultErrorUnknown = 8;
        private static readonly Dictionary<string, CallbackInterface> s_callbacks = new Dictionary<string, CallbackInterface>();
        private static readonly Dictionary<string, JsonValue> s_panels = new Dictionary<string, JsonValue>();
        private static int s_nextPanel;

        /// <summary>The messages sent to panels, in order (panel id, message, arguments).</summary>
        public static List<(string PanelId, string Message, JsonValue Args)> SentToUI { get; } = new List<(string, string, JsonValue)>();

        /// <summary>Whether the SDK is turned off; it is on here.</summary>
        public static bool IsADPDisabled() => false;

        /// <summary>Writes the stored consent into the value; none is stored here, so the user has not opted in.</summary>
        public static int IsOptedIn(ref JsonValue result)
        {
            result = false;
            return ResultSuccess;
        }

        public static int CallbackRegister(string sessionId, CallbackInterface callback)
        {
            s_callbacks[sessionId ?? string.Empty] = callback ?? throw new ArgumentNullException(nameof(callback));
            return ResultSuccess;
        }

        /// <summary>Creates an assistant panel in the window and gives back its id.</summary>
        public static int PanelCreateAssistant(ref string panelId, JsonValue properties, IntPtr parentWindow)
        {
            panelId = "panel-" + ++s_nextPanel;
            s_panels[panelId] = properties;
            return ResultSuccess;
        }

        public static int PanelDestroy(string panelId) => s_panels.Remove(panelId ?? string.Empty) ? ResultSuccess : ResultErrorUnknown;

        public static int SendMessageToUI(string panelId, string message, JsonValue args, out JsonValue result)
        {
            result = null;
            if (panelId == null || !s_panels.ContainsKey(panelId))
                return ResultErrorUnknown;
            SentToUI.Add((panelId, message, args));
            result = new JsonValue();
            return ResultSuccess;
        }
    }
}
