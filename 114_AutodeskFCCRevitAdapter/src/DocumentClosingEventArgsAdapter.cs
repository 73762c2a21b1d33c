/*
 * Carries the document involved in a closing event for abstraction-level handlers. DocumentAdapter
 * passes itself here. A null document throws, so Document is always set and never changes.
 */
using System;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocumentClosingEventArgs"/>.
    /// </summary>
    public class DocumentClosingEventArgsAdapter : IDocumentClosingEventArgs
    {
        #region Constructors

        public DocumentClosingEventArgsAdapter(IDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region IDocumentClosingEventArgs Members

        public IDocument Document { get; }

        #endregion
    }
}
