// Stand-in for the desktop forms library's label: a control showing text.
namespace System.Windows.Forms
{
    public class Label : Control
    {
    }
}
