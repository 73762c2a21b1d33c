/*
 * Revit event that turns a document hash into the load information needed to fetch that model's
 * properties. It finds the open document whose GetHashCode equals the hash, then hands it to the
 * props provider, which chooses between the cloud and Desktop Connector paths. A missing UI
 * application or document is reported by throwing rather than by a null result.
 */
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.DesktopConnector;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public sealed class GetModelLoadInfoRevitEvent(
        IRevitCurrentUIApplicationProvider uiApplicationProvider,
        IPropsProvider propsProvider)
        : IRevitEventWithArgAndResult<int, ModelPropsLoadInfo>
    {
        private readonly IRevitCurrentUIApplicationProvider _uiApplicationProvider =
            Ensure.IsNotNull(uiApplicationProvider, nameof(uiApplicationProvider));

        private readonly IPropsProvider _propsProvider = Ensure.IsNotNull(propsProvider, nameof(propsProvider));

        public ModelPropsLoadInfo Execute(int documentHash, CancellationToken ct)
        {
            var uiApplication = _uiApplicationProvider.Current;
            if (uiApplication == null)
            {
                throw new InvalidOperationException("UIApplication is not available.");
            }

            var document = FindDocumentByHash(uiApplication, documentHash);
            if (document == null)
            {
                throw new InvalidOperationException(
                    $"Document with hash {documentHash} not found. " +
                    "Document may have closed or not yet been opened.");
            }

            // Exceptions from the provider, such as the one for a detached workshared model, reach
            // the caller unchanged.
            return _propsProvider.GetModelPropsLoadInfo(document);
        }

        /// <summary>
        /// Looks at the active document first and only then walks every open document; the first
        /// hash match wins, and null means no open document matched, for example after the document
        /// was closed.
        /// </summary>
        private static IDocument? FindDocumentByHash(IUIApplication uiApplication, int documentHash)
        {
            // Check active document first (most common case)
            var activeDoc = uiApplication.ActiveUIDocument?.Document;
            if (activeDoc != null && activeDoc.GetHashCode() == documentHash)
            {
                return activeDoc;
            }

            // Search all open documents
            var app = uiApplication.Application;
            var documents = app.Documents;
            foreach (IDocument document in documents)
            {
                if (document.GetHashCode() == documentHash)
                {
                    return document;
                }
            }

            return null;
        }
    }
}
