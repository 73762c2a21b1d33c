// Stand-in for the desktop forms library's window where no desktop is available: a component that can be declared and derived from; showing one is not possible here.
using System.ComponentModel;

namespace System.Windows.Forms
{
    public class Form : Component
    {
        protected virtual CreateParams CreateParams => new CreateParams();
    }
}
