// Stand-in for the CAD host's data-model API: EnergyAnalysisSpace, a space of the energy model (the stand-in builds none from the model).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// Every property here has a public setter, unlike the host's EnergyAnalysisSpace, whose values
    /// are read-only and come from the generated energy model.
    /// </summary>
    public class EnergyAnalysisSpace : Element
    {
        public string SpaceName { get; set; } = "";

        public string ComposedName { get; set; } = "";

        public string CADObjectUniqueId { get; set; } = "";

        public ElementId SpatialElementId { get; set; } = ElementId.InvalidElementId;

        public double Area { get; set; }

        public double Volume { get; set; }

        public IList<Polyloop> ClosedShell { get; } = new List<Polyloop>();

        public IList<Polyloop> GetClosedShell() => new List<Polyloop>(ClosedShell);

        public IList<Polyloop> Boundary { get; } = new List<Polyloop>();

        public IList<Polyloop> GetBoundary() => new List<Polyloop>(Boundary);

        public ElementId HVACLoadTypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHVACLoadType() => HVACLoadTypeId;

        public IList<ElementId> GetConnectedZoneEquipment() => new List<ElementId>();

        public IList<EnergyAnalysisSurface> GetAnalyticalSurfaces() =>
            new List<EnergyAnalysisSurface>(Document.Elements.OfType<EnergyAnalysisSurface>().Where(s => s.SpaceId == Id));
    }
}
