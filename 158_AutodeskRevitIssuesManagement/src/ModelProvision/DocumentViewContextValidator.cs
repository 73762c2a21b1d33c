/*
 * Checks whether the document and view captured earlier are still the ones active in Revit, so
 * work started for one document or view can be dropped after the user switches. It reads the
 * current UI application from the provider on every call and compares the active document's hash
 * code and the active view's UniqueId with the captured pair.
 */
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public sealed class DocumentViewContextValidator : IDocumentViewContextValidator
    {
        private readonly IRevitCurrentUIApplicationProvider _uiApplicationProvider;

        public DocumentViewContextValidator(IRevitCurrentUIApplicationProvider uiApplicationProvider)
        {
            _uiApplicationProvider = Ensure.IsNotNull(uiApplicationProvider, nameof(uiApplicationProvider));
        }

        public bool IsStillValid(int capturedDocumentHash, string capturedViewUniqueId)
        {
            var uiApplication = _uiApplicationProvider.Current;
            var uiDoc = uiApplication?.ActiveUIDocument;

            if (uiDoc == null)
            {
                return false;
            }

            // Get current document and view from UIDocument
            var currentDocument = uiDoc.Document;
            var currentView = uiDoc.ActiveView;

            if (currentDocument == null || currentView == null)
            {
                return false;
            }

            // Compute current hash and view unique ID
            var currentDocumentHash = currentDocument.GetHashCode();
            var currentViewUniqueId = currentView.UniqueId;

            // Both must match: the same document with a different active view still gives false.
            return currentDocumentHash == capturedDocumentHash && currentViewUniqueId == capturedViewUniqueId;
        }
    }
}
