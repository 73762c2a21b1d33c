// Stand-in for the CAD host's data-model API: ElectricalLoadClassification, a named kind of electrical load.
namespace Autodesk.Revit.DB.Electrical
{
    public class ElectricalLoadClassification : Element
    {
        public static ElectricalLoadClassification Create(Document document, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The name is empty.", "name");
            var classification = new ElectricalLoadClassification();
            document.CreateElement(classification);
            classification.Name = name;
            return classification;
        }
    }
}
