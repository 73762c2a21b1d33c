/*
 * Carries the document reported by an opened event. The constructor throws ArgumentNullException
 * on null, so Document is never null and stays fixed after construction.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentOpenedEventArgs"/>.
    /// </summary>
    public class DocumentOpenedEventArgsAdapter : IDocumentOpenedEventArgs
    {
        #region Constructors

        public DocumentOpenedEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentOpenedEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
