/*
 * Event data through which a provider reports one action on its packages of a document, together
 * with the descriptors that action concerns.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// What a provider reports about its packages of a document.
    /// </summary>
    public class ResultsChangedEventArgs : EventArgs
    {
        public ResultsChangedEventArgs(ChangedAction action, IResultsProvider provider, Document document, IList<ResultsPackageDescriptor> descriptors)
        {
            Action = action;
            Provider = provider;
            Document = document;
            // A null descriptor list is replaced by an empty one, so handlers can always enumerate
            // Descriptors without checking for null.
            Descriptors = descriptors ?? new List<ResultsPackageDescriptor>();
        }

        public ChangedAction Action { get; private set; }

        public IResultsProvider Provider { get; private set; }

        public Document Document { get; private set; }

        public IList<ResultsPackageDescriptor> Descriptors { get; private set; }
    }
}
