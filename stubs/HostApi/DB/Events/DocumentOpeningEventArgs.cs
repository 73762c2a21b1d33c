// Stand-in for the CAD host's data-model API: DocumentOpeningEventArgs, the document about to open.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentOpeningEventArgs : EventArgs
    {
        public DocumentOpeningEventArgs(string pathName) => PathName = pathName;

        public string PathName { get; }
    }
}
