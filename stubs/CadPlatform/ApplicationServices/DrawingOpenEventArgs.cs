// Stand-in for the CAD platform's application API: arguments of the drawing-open event.
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class DrawingOpenEventArgs : EventArgs
    {
        public DrawingOpenEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }
}
