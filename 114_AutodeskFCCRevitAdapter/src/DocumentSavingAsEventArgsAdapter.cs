/*
 * Carries the document for a saving-as event. DocumentAdapter passes itself when it forwards the
 * native event. A null document throws, so Document is always set and read-only.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentSavingAsEventArgs"/>.
    /// </summary>
    public class DocumentSavingAsEventArgsAdapter : IDocumentSavingAsEventArgs
    {
        #region Constructors

        public DocumentSavingAsEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentSavingAsEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
