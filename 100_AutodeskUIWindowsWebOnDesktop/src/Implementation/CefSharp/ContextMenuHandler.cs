/*
 * Builds the browser's right-click menu from CEF's default one. Before the menu shows, the control
 * may suppress it entirely. Otherwise the menu is trimmed to a fixed set of editing and print
 * commands. When developer tools are enabled it is extended with reload and DevTools entries,
 * whose clicks OnContextMenuCommand handles.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using CefSharp;
using System.Collections.Generic;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    internal class ContextMenuHandler : global::CefSharp.IContextMenuHandler
    {
        Controls.WebBrowserControl m_control;
        /// <summary>
        /// Copied at construction. It decides whether the developer entries are appended,
        /// separately from the static flag used for suppression.
        /// </summary>
        bool m_enableDevTools;

        public ContextMenuHandler(Controls.WebBrowserControl control, bool enableDevTools = false)
        {
            m_control = control;
            m_enableDevTools = enableDevTools;
        }

        void global::CefSharp.IContextMenuHandler.OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            ContextMenuRequestedEventArgs evtArgs = new ContextMenuRequestedEventArgs();
            m_control.RaiseContextMenuRequested(evtArgs);
            // No menu appears when a subscriber handled the request, or when neither the control's
            // EnableContextMenu setting nor the global EnableDevTools is on.
            if (evtArgs.Handled || !(m_control.Settings.EnableContextMenu || WebBrowserControl.EnableDevTools))
            {
                model.Clear();
                return;
            }

            // Iterates backwards so each RemoveAt does not shift items not yet visited; e.g. Back,
            // Copy, ViewSource, Paste becomes Copy, Paste.
            for (int i = model.Count - 1; i >= 0; i--)
            {
                if (!s_commandsToKeep.Contains(model.GetCommandIdAt(i)))
                    model.RemoveAt(i);
            }

            if (!m_enableDevTools)
                return;

            // A separator is added only if kept items remain, so the menu never starts with one.
            if (model.Count > 0)
                model.AddSeparator();

            model.AddItem(CefMenuCommand.Reload, "Reload Page");
            model.AddSeparator();
            model.AddItem(SHOW_DEV_TOOLS, "Show DevTools");
            model.AddItem(CLOSE_DEV_TOOLS, "Close DevTools");
            model.AddSeparator();
            model.AddItem(DISMISS_MENU, "Dismiss");
        }

        bool global::CefSharp.IContextMenuHandler.OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            // Returning true marks the custom commands as handled. Dismiss does nothing else and
            // just lets the menu close.
            if (commandId == SHOW_DEV_TOOLS)
            {
                browser.GetHost().ShowDevTools();
                return true;
            }
            else if (commandId == CLOSE_DEV_TOOLS)
            {
                browser.GetHost().CloseDevTools();
                return true;
            }
            else if (commandId == DISMISS_MENU)
            {
                return true;
            }

            // All other commands, including Reload and the kept editing commands, return false so
            // CEF runs its default action.
            return false;
        }

        void global::CefSharp.IContextMenuHandler.OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
            return;
        }

        bool global::CefSharp.IContextMenuHandler.RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // Returning false lets CEF display the menu itself.
            return false;
        }

        private static readonly HashSet<CefMenuCommand> s_commandsToKeep = new HashSet<CefMenuCommand> {
            CefMenuCommand.Undo,
            CefMenuCommand.Redo,
            CefMenuCommand.Cut,
            CefMenuCommand.Copy,
            CefMenuCommand.Paste,
            CefMenuCommand.Delete,
            CefMenuCommand.SelectAll,
            CefMenuCommand.Print
        };

        /// <summary>
        /// Offsets from UserFirst keep the custom commands in CEF's range for application items,
        /// apart from the built-in commands.
        /// </summary>
        private static readonly CefMenuCommand SHOW_DEV_TOOLS = CefMenuCommand.UserFirst + 1;
        private static readonly CefMenuCommand CLOSE_DEV_TOOLS = CefMenuCommand.UserFirst + 2;
        private static readonly CefMenuCommand DISMISS_MENU = CefMenuCommand.UserFirst + 3;
    }
}
