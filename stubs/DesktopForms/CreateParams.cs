// Stand-in for the desktop forms library: the window-creation parameters a form hands to the system.
namespace System.Windows.Forms
{
    public class CreateParams
    {
        public int Style { get; set; }
    }
}
