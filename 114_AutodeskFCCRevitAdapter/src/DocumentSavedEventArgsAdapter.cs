/*
 * Carries the document for a saved event. DocumentAdapter supplies itself when the native event
 * fires. Null is rejected with ArgumentNullException, and Document never changes afterwards.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentSavedEventArgs"/>.
    /// </summary>
    public class DocumentSavedEventArgsAdapter : IDocumentSavedEventArgs
    {
        #region Constructors

        public DocumentSavedEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentSavedEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
