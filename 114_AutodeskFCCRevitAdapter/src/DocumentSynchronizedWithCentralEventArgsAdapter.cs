/*
 * Carries the document reported by a synchronized-with-central event to abstraction handlers. The
 * constructor throws ArgumentNullException on null, so Document is never null and cannot be
 * reassigned after construction.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentSynchronizedWithCentralEventArgs"/>.
    /// </summary>
    public class DocumentSynchronizedWithCentralEventArgsAdapter : IDocumentSynchronizedWithCentralEventArgs
    {
        #region Constructors

        public DocumentSynchronizedWithCentralEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentSynchronizedWithCentralEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
