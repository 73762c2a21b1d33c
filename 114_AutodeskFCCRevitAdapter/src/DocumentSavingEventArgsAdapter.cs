/*
 * Carries the document for a saving event. DocumentAdapter supplies itself when the native event
 * fires. Null is rejected with ArgumentNullException, and Document never changes afterwards.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentSavingEventArgs"/>.
    /// </summary>
    public class DocumentSavingEventArgsAdapter : IDocumentSavingEventArgs
    {
        #region Constructors

        public DocumentSavingEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentSavingEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
