/*
 * Carries the document reported by a synchronizing-with-central event to abstraction handlers. A
 * null document throws ArgumentNullException, so Document is always present and cannot be
 * reassigned after construction.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentSynchronizingWithCentralEventArgs"/>.
    /// </summary>
    public class DocumentSynchronizingWithCentralEventArgsAdapter : IDocumentSynchronizingWithCentralEventArgs
    {
        #region Constructors

        public DocumentSynchronizingWithCentralEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentSynchronizingWithCentralEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
