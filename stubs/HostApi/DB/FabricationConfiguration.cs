// Stand-in for the CAD host's data-model API: FabricationConfiguration, the document's fabrication configuration and its services (none loaded unless a model holds one).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration : Element
    {
        public List<FabricationService> Services { get; set; } = new List<FabricationService>();
        public bool HasValidConfiguration() => Services.Count > 0;
        public FabricationService GetService(int serviceId) => Services.FirstOrDefault(s => s.ServiceId == serviceId);
        public static FabricationConfiguration GetFabricationConfiguration(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(FabricationConfiguration)).Cast<FabricationConfiguration>().FirstOrDefault();
    }
}
