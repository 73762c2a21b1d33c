// Stand-in for the desktop forms library's button where no desktop is available: a control nobody can press here.
namespace System.Windows.Forms
{
    public class Button : Control
    {
    }
}
