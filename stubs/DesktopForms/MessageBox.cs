// Stand-in for the desktop forms library's message box where no desktop is available: the text goes to the error stream and the box is closed with its first button.
using System;

namespace System.Windows.Forms
{
    public static class MessageBox
    {
        public static DialogResult Show(string text) => Show(text, null, MessageBoxButtons.OK, MessageBoxIcon.None);
        public static DialogResult Show(string text, string caption) => Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => Show(text, caption, buttons, MessageBoxIcon.None);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Console.Error.WriteLine(string.IsNullOrEmpty(caption) ? text : caption + ": " + text);
            return buttons switch
            {
                MessageBoxButtons.AbortRetryIgnore => DialogResult.Abort,
                MessageBoxButtons.YesNoCancel or MessageBoxButtons.YesNo => DialogResult.Yes,
                MessageBoxButtons.RetryCancel => DialogResult.Retry,
                MessageBoxButtons.CancelTryContinue => DialogResult.Cancel,
                _ => DialogResult.OK
            };
        }
    }
}
