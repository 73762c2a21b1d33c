// Stand-in for the CAD host's extensible storage: DataStorage, an element that only holds entities.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class DataStorage : Element
    {
        public static DataStorage Create(Document document)
        {
            return document.CreateElement(new DataStorage());
        }
    }
}
