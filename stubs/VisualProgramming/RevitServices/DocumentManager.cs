// Stand-in for the visual-programming host's CAD-host services: DocumentManager, the document the graph works on.
namespace RevitServices.Persistence
{
    public class DocumentManager
    {
        public static DocumentManager Instance { get; } = new DocumentManager();

        /// <summary>Set by the host when a graph runs against a document.</summary>
        public Autodesk.Revit.DB.Document CurrentDBDocument { get; set; }
    }
}
