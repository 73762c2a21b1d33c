/*
 * Carries the GUIDs of packages added to a document, together with that document. The constructor
 * copies the given list, so later changes to the caller's list don't show here.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Packages added to a document.
    /// </summary>
    public class PackagesAddedEventArgs : EventArgs
    {
        internal PackagesAddedEventArgs(IList<Guid> packageGuids, Document document)
        {
            PackageGuids = new List<Guid>(packageGuids);
            Document = document;
        }

        public IList<Guid> PackageGuids { get; private set; }

        public Document Document { get; private set; }
    }
}
