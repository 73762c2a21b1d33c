// Stand-in for the CAD platform's application API: the main window.
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Window
    {
        public IntPtr Handle { get; internal set; } = IntPtr.Zero;
    }
}
