/*
 * Event data naming a document and the GUIDs of its packages whose results status changed. The
 * constructor copies the GUID list, so the caller may change or reuse its own list afterwards.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Packages of a document whose results status changed.
    /// </summary>
    public class PackagesStatusChangedEventArgs : EventArgs
    {
        internal PackagesStatusChangedEventArgs(IList<Guid> packageGuids, Document document)
        {
            PackageGuids = new List<Guid>(packageGuids);
            Document = document;
        }

        public IList<Guid> PackageGuids { get; private set; }

        public Document Document { get; private set; }
    }
}
