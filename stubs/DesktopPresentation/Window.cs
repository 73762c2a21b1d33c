// Stand-in for the desktop presentation framework (runs where that framework is missing): Window, which settings classes name in a constructor that reflection (XML serialization) resolves.
// Nothing is shown here: a dialog returns at once, as one the user closed without accepting (ShowDialog answers false, which callers take as cancelled).
namespace System.Windows
{
    public class Window : Controls.ContentControl
    {
        public bool? ShowDialog() => false;
    }
}
