// Stand-in for the CAD platform's application API: extension methods on a document.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class DocumentExtension
    {
        /// <summary>The document's automation object (its Save writes the drawing back to its file).</summary>
        public static object GetAcadDocument(this Document doc)
        {
            return new AcadDocument(doc);
        }

        public static void CloseAndDiscard(this Document doc)
        {
            Core.Application.DocumentManager.Close(doc);
        }
    }
}
