// Stand-in for the desktop forms library's window where no desktop is available: a control that can be declared, derived from and set up; showing one as a dialog writes its title to the error stream and returns at once, as one the user closed.
namespace System.Windows.Forms
{
    public class Form : Control
    {
        protected virtual CreateParams CreateParams => new CreateParams();

        public FormBorderStyle FormBorderStyle { get; set; } = FormBorderStyle.Sizable;

        public bool MaximizeBox { get; set; } = true;

        public bool MinimizeBox { get; set; } = true;

        public bool ShowInTaskbar { get; set; } = true;

        public FormStartPosition StartPosition { get; set; } = FormStartPosition.WindowsDefaultLocation;

        /// <summary>Nothing is shown or painted here: the title goes to the error stream and the dialog is closed without a button pressed.</summary>
        public DialogResult ShowDialog()
        {
            Console.Error.WriteLine(Text);
            return DialogResult.Cancel;
        }
    }
}
