// Stand-in for the desktop forms library: the handler of a control's paint event.
namespace System.Windows.Forms
{
    public delegate void PaintEventHandler(object sender, PaintEventArgs e);
}
