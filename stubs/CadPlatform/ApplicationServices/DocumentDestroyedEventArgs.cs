// Stand-in for the CAD platform's application API: arguments of the document-destroyed event.
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class DocumentDestroyedEventArgs : EventArgs
    {
        public DocumentDestroyedEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }
}
