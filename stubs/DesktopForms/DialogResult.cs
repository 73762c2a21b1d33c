// Stand-in for the desktop forms library: the answer of a dialog (the library's values).
namespace System.Windows.Forms
{
    public enum DialogResult
    {
        None = 0, OK = 1, Cancel = 2, Abort = 3, Retry = 4, Ignore = 5, Yes = 6, No = 7, TryAgain = 10, Continue = 11
    }
}
