/*
 * Bridges WPF keyboard interop to a Win32 dialog window whose handle is supplied at construction.
 * When WPF focus traversal runs out of tab stops, OnNoMoreTabStops moves Win32 focus to the
 * dialog's next or previous tab item. TranslateAccelerator turns unmodified Escape and Return
 * key-downs into IDCANCEL and IDOK commands, but only when the dialog has the popup style. The
 * handler returns itself as its sink, while it reports no site, no focus within, and no mnemonic,
 * character or tab-in handling.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The input handler for win32 key events in winform.
/// </summary>
public unsafe class Win32KeyBoardInputHandler : System.Windows.Interop.IKeyboardInputSite, System.Windows.Interop.IKeyboardInputSink
{
    private const int GWL_STYLE = -16;
    /// <summary>
    /// WS_POPUP is the top bit of the style word, so the int conversion needs unchecked; it is
    /// tested against the style read through GWL_STYLE.
    /// </summary>
    private const int WS_POPUP = unchecked((int)0x80000000);
    private const int VK_ESCAPE = 0x1B;
    private const int VK_RETURN = 0x0D;
    private const int IDOK = 1;
    private const int IDCANCEL = 2;
    private const uint WM_COMMAND = 0x0111;
    private const int WM_KEYDOWN = 0x0100;

    [DllImport("user32.dll")]
    private static extern HWND__* GetFocus();

    [DllImport("user32.dll")]
    private static extern HWND__* SetFocus(HWND__* hWnd);

    [DllImport("user32.dll")]
    private static extern HWND__* GetNextDlgTabItem(HWND__* hDlg, HWND__* hCtl, int bPrevious);

    [DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
    private static extern int GetWindowLong(HWND__* hWnd, int nIndex);

    [DllImport("user32.dll", EntryPoint = "SendMessageW")]
    private static extern nint SendMessage(HWND__* hWnd, uint Msg, nuint wParam, nint lParam);

    internal Win32KeyBoardInputHandler(HWND__* dlgWnd)
    {
        m_dlgWnd = dlgWnd;
    }

    public virtual void Unregister()
    {
    }

    public virtual bool OnNoMoreTabStops(System.Windows.Input.TraversalRequest request)
    {
        if (m_dlgWnd == null)
        {
            return false;
        }

        HWND__* hwndStart;
        int bPrevious;

        // First and Last both start the search from no current control and differ only in
        // direction. Any other direction starts from the window that currently has Win32 focus and
        // searches backward unless the direction is Next; for example, Previous or Up gives
        // bPrevious 1.
        if (request.FocusNavigationDirection == System.Windows.Input.FocusNavigationDirection.First)
        {
            hwndStart = null;
            bPrevious = 1;
        }
        else if (request.FocusNavigationDirection == System.Windows.Input.FocusNavigationDirection.Last)
        {
            hwndStart = null;
            bPrevious = 0;
        }
        else
        {
            hwndStart = GetFocus();
            bPrevious = request.FocusNavigationDirection != System.Windows.Input.FocusNavigationDirection.Next ? 1 : 0;
        }

        bool retVal;
        // The next tab item is looked up twice, once for the null test and again for SetFocus. The
        // result is true only when a target exists and SetFocus returns a non-null handle.
        if (GetNextDlgTabItem(m_dlgWnd, hwndStart, bPrevious) != null && SetFocus(GetNextDlgTabItem(m_dlgWnd, hwndStart, bPrevious)) != null)
        {
            retVal = true;
        }
        else
        {
            retVal = false;
        }

        // Keeps this object reachable until the native calls that use m_dlgWnd have returned.
        System.GC.KeepAlive(this);
        return retVal;
    }

    public virtual System.Windows.Interop.IKeyboardInputSink Sink
    {
        get
        {
            {
                return this;
            }
        }
    }

    public virtual bool HasFocusWithin()
    {
        return false;
    }

    public virtual bool OnMnemonic(ref System.Windows.Interop.MSG msg, System.Windows.Input.ModifierKeys modifiers)
    {
        return false;
    }

    public virtual System.Windows.Interop.IKeyboardInputSite RegisterKeyboardInputSink(System.Windows.Interop.IKeyboardInputSink sink)
    {
        return null;
    }

    public virtual bool TabInto(System.Windows.Input.TraversalRequest request)
    {
        return false;
    }

    public virtual bool TranslateAccelerator(ref System.Windows.Interop.MSG msg, System.Windows.Input.ModifierKeys modifiers)
    {
        // Only popup-style dialogs with no modifier keys qualify, so Ctrl+Return or a child-style
        // window returns false.
        if ((GetWindowLong(m_dlgWnd, GWL_STYLE) & WS_POPUP) != 0 && modifiers == System.Windows.Input.ModifierKeys.None)
        {
            if (msg.message == WM_KEYDOWN && (msg.wParam == VK_ESCAPE || msg.wParam == VK_RETURN))
            {
                // Escape becomes IDCANCEL and Return becomes IDOK; the id goes in wParam of a
                // synchronous WM_COMMAND, and returning true marks the key as handled.
                int wParam = msg.wParam == VK_ESCAPE ? IDCANCEL : IDOK;
                SendMessage(m_dlgWnd, WM_COMMAND, (nuint)wParam, 0);
                System.GC.KeepAlive(this);
                return true;
            }
        }
        return false;
    }

    public virtual bool TranslateChar(ref System.Windows.Interop.MSG msg, System.Windows.Input.ModifierKeys modifiers)
    {
        return false;
    }

    public virtual System.Windows.Interop.IKeyboardInputSite KeyboardInputSite
    {
        get
        {
            {
                return null;
            }
        }
        set
        {
        }
    }

    /// <summary>
    /// The target dialog handle; OnNoMoreTabStops returns false when it is null.
    /// </summary>
    private protected HWND__* m_dlgWnd;
}
