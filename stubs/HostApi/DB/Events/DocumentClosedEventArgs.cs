// Stand-in for the CAD host's data-model API: DocumentClosedEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosedEventArgs : EventArgs
    {
        /// <summary>The number the closed document had while it was open (the one its closing event gave).</summary>
        public int DocumentId { get; init; }
    }
}
