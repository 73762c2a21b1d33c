// Stand-in for the CAD host's data-model API: DocumentClosedEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosedEventArgs : EventArgs
    {
    }
}
