// Stand-in for the desktop forms library: the arguments of a paint event, which is never raised where no desktop is available.
namespace System.Windows.Forms
{
    public class PaintEventArgs : EventArgs
    {
    }
}
