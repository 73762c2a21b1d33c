/*
 * Carries the deleted packages' GUIDs and their document. The GUIDs are copied into a new list
 * when the event arguments are built.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Packages deleted from a document.
    /// </summary>
    public class PackagesDeletedEventArgs : EventArgs
    {
        internal PackagesDeletedEventArgs(IList<Guid> packageGuids, Document document)
        {
            PackageGuids = new List<Guid>(packageGuids);
            Document = document;
        }

        public IList<Guid> PackageGuids { get; private set; }

        public Document Document { get; private set; }
    }
}
