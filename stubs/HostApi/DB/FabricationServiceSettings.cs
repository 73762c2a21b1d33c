// Stand-in for the CAD host's data-model API: FabricationServiceSettings, the fluid and temperature of each fabrication service.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationServiceSettings : Element
    {
        public Dictionary<int, (ElementId Fluid, double Temperature)> Fluids { get; } = new Dictionary<int, (ElementId, double)>();
        public bool HasValidFluidSetting(FabricationService service) => Fluids.ContainsKey(service.ServiceId);
        public ElementId GetFluidType(FabricationService service) => Fluids.TryGetValue(service.ServiceId, out var f) ? f.Fluid : ElementId.InvalidElementId;
        public double GetFluidTemperature(FabricationService service) => Fluids.TryGetValue(service.ServiceId, out var f) ? f.Temperature : 0;
        public void SetFluidTypeAndTemperature(FabricationService service, ElementId fluidId, double temperature)
        {
            bool had = Fluids.TryGetValue(service.ServiceId, out var old);
            Fluids[service.ServiceId] = (fluidId, temperature);
            Modify(() => { if (had) Fluids[service.ServiceId] = old; else Fluids.Remove(service.ServiceId); });
        }
        public static FabricationServiceSettings GetFabricationServiceSettings(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(FabricationServiceSettings)).Cast<FabricationServiceSettings>().FirstOrDefault();
    }
}
