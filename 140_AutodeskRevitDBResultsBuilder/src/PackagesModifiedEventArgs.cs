/*
 * Carries the GUIDs of packages whose results changed and the document holding them. The
 * constructor copies the list, so the caller can change its own list afterwards.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Packages of a document whose results changed.
    /// </summary>
    public class PackagesModifiedEventArgs : EventArgs
    {
        internal PackagesModifiedEventArgs(IList<Guid> packageGuids, Document document)
        {
            PackageGuids = new List<Guid>(packageGuids);
            Document = document;
        }

        public IList<Guid> PackageGuids { get; private set; }

        public Document Document { get; private set; }
    }
}
