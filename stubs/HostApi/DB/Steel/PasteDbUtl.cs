// Stand-in for the CAD host's steel API: the paste utility that carries the copied steel objects into the target document.
namespace Autodesk.Revit.DB.Steel
{
    public class PasteDbUtl
    {
        /// <summary>The documents whose pasted objects got their real parents back.</summary>
        public System.Collections.Generic.List<Document> Completed { get; } = new System.Collections.Generic.List<Document>();

        public void AfterReplaceDummyParents(Document targetDoc) => Completed.Add(targetDoc);
    }
}
