// Stand-in for the CAD host's data-model API: DuctSettings, the document's air properties (the model's DuctSettings element, else one made on first use).
using System.Linq;

namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctSettings : Element
    {
        public double AirDensity { get; set; } = 0.0342;
        public double AirDynamicViscosity { get; set; } = 5.58e-6;

        public static DuctSettings GetDuctSettings(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(DuctSettings)).Cast<DuctSettings>().FirstOrDefault();
    }
}
