/*
 * Carries the document for a saved-as event. DocumentAdapter passes itself when it forwards the
 * native event. A null document throws, so Document is always set and read-only.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentSavedAsEventArgs"/>.
    /// </summary>
    public class DocumentSavedAsEventArgsAdapter : IDocumentSavedAsEventArgs
    {
        #region Constructors

        public DocumentSavedAsEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentSavedAsEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
