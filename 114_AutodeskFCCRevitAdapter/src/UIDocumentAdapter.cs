/*
 * Wraps a non-null native UI document and exposes its document and validity.
 */
using System;
using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IUIDocument"/>.
    /// </summary>
    public class UIDocumentAdapter : IUIDocument
    {
        private readonly Autodesk.Revit.UI.UIDocument _uiDocument;

        public UIDocumentAdapter(Autodesk.Revit.UI.UIDocument uiDocument)
        {
            _uiDocument = uiDocument ?? throw new ArgumentNullException(nameof(uiDocument));
        }

        /// <summary>
        /// Each read builds a new DocumentAdapter, and event subscriptions live on each instance,
        /// so a handler must be removed through the same wrapper it was added to.
        /// </summary>
        public IDocument? Document => _uiDocument.Document is null ? null : new DocumentAdapter(_uiDocument.Document);

        public bool IsValidObject => _uiDocument.IsValidObject;
    }
}
