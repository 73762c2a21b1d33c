// Stand-in for the CAD host's data-model API: Settings, a document's settings (its categories).
namespace Autodesk.Revit.DB
{
    public class Settings : APIObject
    {
        internal Settings(Document document) => Categories = new Categories(document);

        public Categories Categories { get; }
    }
}
