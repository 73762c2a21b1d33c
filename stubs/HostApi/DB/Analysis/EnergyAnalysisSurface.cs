// Stand-in for the CAD host's data-model API: EnergyAnalysisSurface, a surface of an energy model space.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// Every property here has a public setter, unlike the host's EnergyAnalysisSurface, whose
    /// values are read-only and come from the generated energy model.
    /// </summary>
    public class EnergyAnalysisSurface : Element
    {
        public string SurfaceName { get; set; } = "";

        public gbXMLSurfaceType Type { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Tilt { get; set; }

        public double Azimuth { get; set; }

        public string CADObjectUniqueId { get; set; } = "";

        public LinkElementId OriginatingElementId { get; set; } = new LinkElementId(ElementId.InvalidElementId);

        public string OriginatingElementName { get; set; } = "";

        internal ElementId SpaceId { get; set; } = ElementId.InvalidElementId;

        internal ElementId AdjacentSpaceId { get; set; } = ElementId.InvalidElementId;

        internal ElementId ConstructionId { get; set; } = ElementId.InvalidElementId;

        public IList<Polyloop> Polyloops { get; } = new List<Polyloop>();

        public IList<Polyloop> GetPolyloops() => new List<Polyloop>(Polyloops);

        public EnergyAnalysisSpace GetAnalyticalSpace() => Document.GetElement(SpaceId) as EnergyAnalysisSpace;

        public EnergyAnalysisSpace GetAdjacentAnalyticalSpace() => Document.GetElement(AdjacentSpaceId) as EnergyAnalysisSpace;

        public EnergyAnalysisConstruction GetConstruction() => Document.GetElement(ConstructionId) as EnergyAnalysisConstruction;

        public IList<EnergyAnalysisOpening> GetAnalyticalOpenings() =>
            Document.Elements.OfType<EnergyAnalysisOpening>().Where(o => o.SurfaceId == Id).ToList();
    }
}
