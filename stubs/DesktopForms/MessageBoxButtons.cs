// Stand-in for the desktop forms library: the buttons of a message box (the library's values).
namespace System.Windows.Forms
{
    public enum MessageBoxButtons
    {
        OK = 0, OKCancel = 1, AbortRetryIgnore = 2, YesNoCancel = 3, YesNo = 4, RetryCancel = 5, CancelTryContinue = 6
    }
}
